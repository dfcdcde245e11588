// Tool.Parse 中的类型另名：指向项目中已有的完整类型。
global using Gv = Tool.Models.AppGlobals;
