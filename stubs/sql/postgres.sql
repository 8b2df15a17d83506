-- The table of file references that the plug-in checks, on PostgreSQL
CREATE TABLE IF NOT EXISTS deFile (_FileId INT NOT NULL PRIMARY KEY, _FileName VARCHAR(1024) NOT NULL, _TimeStamp TIMESTAMP NOT NULL)
