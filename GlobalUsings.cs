// Names the folders use for one class that stands under another name.
global using ProgressDetail = Tool.Models.ProgressReport;
global using ProgressInfo = Tool.Models.ResponseMessage;
global using ReportMessage = Tool.Models.ResponseMessage;
global using ProgressMessage = Tool.Models.ResponseMessage;
