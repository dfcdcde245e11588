// Tool.Service 中的类型另名：指向项目中已有的完整类型。
global using HttpService = Tool.Service.HttpDownloader;
global using ApiClient = Tool.Service.FailoverHttpClient;
global using GlobalSettings = Tool.Models.AppGlobals;
global using IDownloadItem = Tool.Models.IDownloadObject;
global using TranslateRequest = Tool.Models.LanguagePair;
