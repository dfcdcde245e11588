// Tool.Common 中的类型另名：指向项目中已有的完整类型。
global using ScanModel = Tool.Models.SiteSettings;
global using AppState = Tool.Models.AppGlobals;
global using IResource = Tool.Models.IDownloadObject;
global using TextNode = Tool.Models.TextSegment;
global using TagPlaceholder = Tool.Models.TagEntry;
global using AttributeEntry = Tool.Models.MetaRecord;
global using InjectMode = Tool.Models.IndexPageMode;
global using MemoryFlag = Tool.Models.MemorySlot;
global using Ckx = Tool.Models.TickRecord;
global using Rei = Tool.Models.TimeSpanRecord;
global using ReplacementRules = Tool.Models.ParseResult;
global using KeywordReplacement = Tool.Models.TextPair;
