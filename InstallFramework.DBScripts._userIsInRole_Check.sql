-- 1 when the connected login is a member of the server role @role, 0 when not.
SELECT IS_SRVROLEMEMBER(@role)
