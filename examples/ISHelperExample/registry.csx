// Seeds Mono's registry with what a previous version and local SQL Servers leave on a Windows
// machine, so that CopyFromPrevious and the local SQL Server scan find something: csharp registry.csx
// (Keys are spelled as ISHelper spells them: Mono keeps keys apart by their spelling.)
using Microsoft.Win32;
var previous = Registry.CurrentUser.CreateSubKey(@"Software\\Callavex+Solrotec GmbH\\OCTAcad\\").CreateSubKey("24");
previous.SetValue("Language", "ENU");
previous.CreateSubKey("CADApp").SetValue("Grid", 5, RegistryValueKind.DWord);
var instances = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\\Microsoft\\Microsoft SQL Server\\Instance Names\\SQL");
instances.SetValue("SQLOCTAcad", "MSSQL13.SQLOCTAcad");
instances.SetValue("SQL2019", "MSSQL15.SQL2019");
Registry.LocalMachine.CreateSubKey(@"SOFTWARE\\Microsoft\\Microsoft SQL Server\\SQLOCTAcad\MSSQLServer\CurrentVersion").SetValue("CurrentVersion", "13.0.1601.5");
Registry.LocalMachine.CreateSubKey(@"SOFTWARE\\Microsoft\\Microsoft SQL Server\\SQL2019\MSSQLServer\CurrentVersion").SetValue("CurrentVersion", "15.0.2000.5");
