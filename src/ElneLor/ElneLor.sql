-- Plainest schema of the tables read by SysFunctionCache, MyTableCache and DepartmentCache (SQL Server).
CREATE TABLE SysFunction (
  FuncId   INT           NOT NULL PRIMARY KEY,
  FuncName NVARCHAR(50)  NOT NULL,
  FuncCode NVARCHAR(200) NULL
);

CREATE TABLE MyTable (
  ModuleId   INT           NOT NULL PRIMARY KEY,
  ModuleName NVARCHAR(50)  NOT NULL,
  ModuleFile NVARCHAR(200) NULL
);

CREATE TABLE Department (
  DeptId     INT          NOT NULL PRIMARY KEY,
  DeptName   NVARCHAR(50) NOT NULL,
  DeptParent INT          NOT NULL DEFAULT 0
);
