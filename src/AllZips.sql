-- Schema of the AllZips table read and written by the AllZips business object (SQLite).
CREATE TABLE IF NOT EXISTS AllZips (
    zipPK INTEGER PRIMARY KEY,
    Zip TEXT,
    City TEXT,
    StateCode TEXT
);
