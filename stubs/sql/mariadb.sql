-- The table of file references that the plug-in checks, on MariaDB (a bare _FileName reads as a character set introducer here)
CREATE TABLE IF NOT EXISTS deFile (_FileId INT NOT NULL PRIMARY KEY, `_FileName` VARCHAR(1024) NOT NULL, _TimeStamp DATETIME NOT NULL)
