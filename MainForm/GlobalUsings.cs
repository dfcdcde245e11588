// Tool.MainForm 中的类型另名：指向项目中已有的完整类型。
global using Deh = Tool.Models.AppGlobals;
global using ProcessLauncher = Tool.MainForm.ShellTools;
global using DisplayHelper = Tool.Common.IdSlotAllocator;
global using SaveLocation = Tool.Common.UrlHelper;
global using TokenRequest = Tool.Models.TickRecord;
global using LicenseToken = Tool.Models.TimeSpanRecord;
global using SiteRecord = Tool.Models.KeyRecord;
global using CrawlRequest = Tool.Handler.CrawlConfig;
