// Names the folders use for one class that stands under another name.
global using ProgressDetail = Tool.Models.ProgressReport;
global using ProgressInfo = Tool.Models.ResponseMessage;
global using ReportMessage = Tool.Models.ResponseMessage;
global using ProgressMessage = Tool.Models.ResponseMessage;
// The maker's helper libraries (stubs/) are in scope in every file, as the files that call
// FileHelper or the DwrUtility extensions without importing them expect.
global using DwrUtility;
global using ZalmenexUtility;
