-- Stand-in for the licence server (ServerModel, connection ServerContext, table dbuser.tblSerialKey).
-- The real server cannot be had. This database holds the serial-key table empty and refuses every
-- insert, so no key is ever found or accepted: licensed company creation and the licensed-login
-- check always answer "Serial Key Not Matched.". The SQLite provider leaves out the schema dbuser.
CREATE TABLE tblSerialKey (
    id INTEGER PRIMARY KEY,
    srKey NVARCHAR(100),
    version NVARCHAR(50),
    insertDate DATETIME,
    modifiedDate DATETIME,
    isActive INT,
    UseBy TEXT
);

CREATE TRIGGER tblSerialKey_no_keys BEFORE INSERT ON tblSerialKey
BEGIN
    SELECT RAISE(ABORT, 'licence server stand-in: no serial keys');
END;
