-- Restores the catalog @catalogName from the backup file @backupPath, replacing an existing catalog.
RESTORE DATABASE @catalogName FROM DISK = @backupPath WITH REPLACE
