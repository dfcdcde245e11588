// 004_ToolDataAccess 中的类型另名：指向项目中已有的完整类型。
global using IDb = Tool.Models.IRecord;
global using IId = Tool.Models.IIdentifiable;
global using D33 = Tool.Models.TempFileInfo;
global using Tem = Tool.Models.ResourceType;
global using Cks = Tool.Common.KeyGenerator;
global using Ind = Tool.Common.SharedState;
// 其他目录对存储类的称呼
global using UrlDataAccess = Tool.DataAccess.DuDa;
global using MainDataAccessor = Tool.DataAccess.DmDa;
global using TableDataAccess = Tool.DataAccess.DtDa;
global using ArchiveWriter = Tool.DataAccess.PrsDa;
