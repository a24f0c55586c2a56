-- Names of the users of the catalog @database.
DECLARE @sql nvarchar(4000)
SET @sql = N'SELECT name FROM ' + QUOTENAME(@database) + N'.dbo.sysusers ORDER BY name'
EXEC sp_executesql @sql
