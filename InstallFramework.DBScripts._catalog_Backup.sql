-- Backs the catalog @catalogName up into the file @backupPath, overwriting the file.
BACKUP DATABASE @catalogName TO DISK = @backupPath WITH INIT
