-- Sample server database for the DBSyncServ stand-in (stubs/DBSyncServ/server.py).
-- Loaded when the server's --db file does not exist yet.

CREATE TABLE route (
  id INT IDENTITY CONSTRAINT PK_route PRIMARY KEY,
  date DATETIME,
  name VARCHAR(40) NOT NULL,
  code CHAR(4),
  distance DECIMAL(8,2),
  toll MONEY,
  speed FLOAT,
  active BIT
);
CREATE INDEX ix_route_date ON route (date);

CREATE TABLE stop (
  id INTEGER IDENTITY CONSTRAINT PK_stop PRIMARY KEY,
  route_id INT,
  seq INT,
  date DATETIME,
  address VARCHAR(60)
);
CREATE INDEX ix_stop_route_seq ON stop (route_id, seq);

CREATE TABLE driver (
  id INT CONSTRAINT PK_driver PRIMARY KEY,
  name VARCHAR(40) NOT NULL,
  licence CHAR(8),
  photo IMAGE
);
CREATE INDEX ix_driver_name ON driver (name);

CREATE TABLE audit (
  id INT IDENTITY CONSTRAINT PK_audit PRIMARY KEY,
  note VARCHAR(100)
);

CREATE TABLE aspnet_users (
  userid VARCHAR(36) CONSTRAINT PK_aspnet_users PRIMARY KEY,
  username VARCHAR(50)
);

WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 120)
INSERT INTO route (id, date, name, code, distance, toll, speed, active)
SELECT i, datetime('2026-01-01', '+' || i || ' days'), 'Route ' || i, 'R' || (i % 10),
       i * 1.25, i * 0.5, 40.5 + i, i % 2
FROM n;

WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 30)
INSERT INTO stop (id, route_id, seq, date, address)
SELECT i, 1 + (i - 1) / 3, 1 + (i - 1) % 3, datetime('2026-02-01', '+' || i || ' hours'), i || ' Main St.'
FROM n;

INSERT INTO driver (id, name, licence, photo) VALUES (1, 'Ann O''Neil', 'L0000001', NULL);
INSERT INTO driver (id, name, licence, photo) VALUES (2, 'Bob', NULL, NULL);

INSERT INTO audit (id, note) VALUES (1, 'not to be copied');
INSERT INTO aspnet_users (userid, username) VALUES ('6f1c', 'admin');
