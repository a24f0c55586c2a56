-- Default collation of the server.
SELECT CONVERT(nvarchar(128), SERVERPROPERTY('Collation')) AS collation
