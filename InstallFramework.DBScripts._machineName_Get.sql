-- Name of the machine the server runs on.
SELECT CONVERT(nvarchar(128), SERVERPROPERTY('MachineName'))
