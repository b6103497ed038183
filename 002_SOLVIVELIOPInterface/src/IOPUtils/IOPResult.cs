using System.Runtime.Serialization;

namespace IOPUtils
{
    /// <summary>
    /// The answer of every licence service call. The strings are never null, because ErrorForm
    /// reads their Length; a null from the wire reads as "".
    /// </summary>
    [DataContract(Name = "IOPResult", Namespace = "http://schemas.datacontract.org/2004/07/IOPUtils")]
    public class IOPResult
    {
        private string message = "";
        private string hint = "";
        private string stackTrace = "";

        public IOPResult()
            : this(IOPStatus.StatusOk)
        {
        }

        public IOPResult(IOPStatus status)
        {
            Status = status;
        }

        [DataMember]
        public IOPStatus Status { get; set; }

        [DataMember]
        public string Message
        {
            get { return message ?? ""; }
            set { message = value; }
        }

        [DataMember]
        public string Hint
        {
            get { return hint ?? ""; }
            set { hint = value; }
        }

        [DataMember]
        public string StackTrace
        {
            get { return stackTrace ?? ""; }
            set { stackTrace = value; }
        }
    }
}
