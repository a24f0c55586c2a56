-- Product version of the server, e.g. 9.00.5000.00.
SELECT CONVERT(nvarchar(128), SERVERPROPERTY('ProductVersion')) AS serverVersion
