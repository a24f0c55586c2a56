-- Names of the server's catalogs.
SELECT name FROM master.dbo.sysdatabases ORDER BY name
