namespace IOPUtils
{
    /// <summary>
    /// The applications the licence service knows. IOP stands for no application: it can't own a
    /// machine and marks a local state that was never set up for an application.
    /// </summary>
    public enum ApplicationID
    {
        IOP = 0,
        OCTADESIGN_2009 = 1,
        OCTASNAP_2 = 2,
        OCTADESIGN_2010 = 3,
        OCTAPLANO_2 = 4,
        OCTACAD_NG = 5,
        OCTADESIGN_2011 = 6,
        OCTADESIGN_2012 = 7,
        OCTADESIGN_2013 = 8,
        OCTADESIGN_2014 = 9,
        OCTADESIGN_2015 = 10,
        OCTADESIGN_2016 = 11,
        OCTADESIGN_2017 = 12,
        OCTADESIGN_2018 = 13,
        OCATDESIGN_2019 = 14,
        OCTADESIGN_2020 = 15,
        OCTADESIGN_2021 = 16,
        OCTADESIGN_2022 = 17,
        OCTADESIGN_2023 = 18,
        OCTADESIGN_2024 = 19,
        OCTADESIGN_2025 = 20,
        OCTADESIGN_INTERNAL = 21,
        MMS_OCTADESIGN_2011 = 22,
        EXHIBITIONAPP_PLUS = 23,
        APP_OCAD_April = 24
    }

    /// <summary>
    /// Licensed functions, as the applications ask for them in HasPermission.
    /// </summary>
    public enum IOPFunctionID
    {
        OCAD2018 = 1
    }

    /// <summary>
    /// What the licence grants for a module and so for each of its functions.
    /// </summary>
    public enum IOPModuleState
    {
        NotLicensed = 0,
        Demo = 1,
        Licensed = 2
    }
}
