-- 1 when the catalog @database exists on the server, else 0.
SELECT CASE WHEN DB_ID(@database) IS NULL THEN 0 ELSE 1 END
