// Tool.DataAccess 中的类型另名：指向项目中已有的完整类型。
global using IId = Tool.Models.IIdentifiable;
// 其他目录对存储类的称呼
global using ArchiveWriter = Tool.DataAccess.PrsDa;
