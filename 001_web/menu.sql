-- The menu database, menu.db beside web.exe: sqlite3 menu.db < menu.sql
CREATE TABLE store (
	restid TEXT PRIMARY KEY,
	restname TEXT NOT NULL,
	password TEXT NOT NULL,
	externs TEXT NOT NULL DEFAULT '0',
	serveraddr TEXT NOT NULL DEFAULT ''
);
CREATE TABLE dishtype (
	typeNo TEXT PRIMARY KEY,
	typesort INTEGER NOT NULL DEFAULT 0,
	typename TEXT NOT NULL
);
CREATE TABLE dishtype2 (
	typeID TEXT PRIMARY KEY,
	name TEXT NOT NULL,
	sort INTEGER NOT NULL DEFAULT 0,
	parentID TEXT
);
CREATE TABLE dishitem (
	dishNo TEXT PRIMARY KEY,
	secondtype TEXT,
	foodtype TEXT,
	dishName TEXT NOT NULL,
	parentid TEXT,
	sort INTEGER NOT NULL DEFAULT 0,
	note TEXT,
	brief TEXT,
	py TEXT,
	taste TEXT,
	price REAL NOT NULL DEFAULT 0,
	mbprice REAL NOT NULL DEFAULT 0,
	unit TEXT,
	detailmode INTEGER NOT NULL DEFAULT 0,
	shrinkpic TEXT,
	fullpic TEXT
);
