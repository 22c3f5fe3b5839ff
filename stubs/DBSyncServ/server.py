#!/usr/bin/env python3
"""Stand-in for DBSyncServ/DatabaseReader.asmx, the server's web service that DBSync pulls its data from.

The real server can't be had here: this is a small SOAP 1.1 server (document/literal, wrapped, namespace
http://tempuri.org/) over a SQLite file, with the operations DBSync calls, each computed from that file.
Usage: python3 stubs/DBSyncServ/server.py [--port 8080] [--db FILE]; a new FILE is loaded from server.sql.
"""
import argparse
import os
import re
import sqlite3
from http.server import BaseHTTPRequestHandler, HTTPServer
from xml.etree import ElementTree
from xml.sax.saxutils import escape

NS = "http://tempuri.org/"
PATH = "/DBSyncServ/DatabaseReader.asmx"
BATCH = 50
TYPES = {"INT": "Int", "INTEGER": "Int", "CHAR": "Char", "VARCHAR": "VarChar", "BIT": "Bit", "FLOAT": "Float",
         "DECIMAL": "Decimal", "DATETIME": "DateTime", "MONEY": "Money", "IMAGE": "Image"}
ENVELOPE = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"'
            ' xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema">'
            '<soap:Body>%s</soap:Body></soap:Envelope>')


def element(name, content):
    return "<%s>%s</%s>" % (name, content, name)


def strings(values):
    return "".join(element("string", escape(v)) for v in values)


def any_type(kind, text):
    return '<anyType xsi:type="%s">%s</anyType>' % (kind, text)


class Reader:
    def __init__(self, db):
        self.db = db
        self.rows = None  # the open cursor's rows not sent yet

    def Ping(self):
        return [("PingResult", "Ping!\n")]

    def GetTableList(self):
        names = [r[0] for r in self.db.execute(
            "SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%' ORDER BY name")]
        return [("GetTableListResult", strings(names))]

    def GetTableStructure(self, table):
        fields = ""
        for _, name, declared, notnull, _, pk in self.db.execute("PRAGMA table_info([%s])" % table):
            m = re.match(r"(\w+)(\s+IDENTITY)?\s*(?:\((\d+)\s*(?:,\s*(\d+))?\))?", declared.upper())
            kind = TYPES.get(m.group(1), "Unknown")
            if kind == "Int" and m.group(2):
                kind = "Identity"
            fields += element("Field", element("Name", escape(name)) + element("Type", kind)
                              + element("Size", m.group(3) or "0") + element("Decimal", m.group(4) or "0")
                              + element("Primary", boolean(pk)) + element("Null", boolean(not notnull)))
        return [("GetTableStructureResult", fields)]

    def GetTableIndexes(self, table):
        indexes = ""
        for _, name, _, origin, _ in self.db.execute("PRAGMA index_list([%s])" % table):
            if origin != "pk":
                columns = [r[2] for r in self.db.execute("PRAGMA index_info([%s])" % name)]
                indexes += element("Index", element("Name", escape(name)) + element("Fields", strings(columns)))
        return [("GetTableIndexesResult", indexes)]

    def GetPrimaryKeyConstraintName(self, table):
        sql = self.db.execute("SELECT sql FROM sqlite_master WHERE type='table' AND name=?", (table,)).fetchone()
        m = re.search(r"CONSTRAINT\s+(\w+)\s+PRIMARY\s+KEY", sql[0] if sql else "", re.I)
        return [("GetPrimaryKeyConstraintNameResult", m.group(1) if m else "")]

    def GetDataStart(self, table, where):
        cursor = self.db.execute("SELECT * FROM %s%s" % (table, " WHERE " + where if where else ""))
        self.rows = cursor.fetchall()
        fields = "".join(any_type("xsd:string", escape(d[0].lower())) for d in cursor.description)
        values, quotes = self.batch()
        return [("GetDataStartResult", boolean(self.rows)), ("fieldList", fields), ("valueList", values),
                ("quoteList", quotes)]

    def GetDataNext(self, table):
        values, quotes = self.batch()
        return [("GetDataNextResult", boolean(self.rows)), ("valueList", values), ("quoteList", quotes)]

    def batch(self):
        """Takes the next rows of the open cursor: a value list and a quote list per row."""
        rows, self.rows = (self.rows or [])[:BATCH], (self.rows or [])[BATCH:]
        values = quotes = ""
        for row in rows:
            values += any_type("ArrayOfAnyType", "".join(any_type("xsd:string", escape(text(v))) for v in row))
            quotes += any_type("ArrayOfAnyType", "".join(any_type("xsd:boolean", boolean(isinstance(v, str)))
                                                         for v in row))
        return values, quotes

    def AbortSQL(self):
        self.rows = None
        return [("AbortSQLResult", "true")]


def boolean(value):
    return str(bool(value)).lower()


def text(value):
    if value is None:
        return "null"
    if isinstance(value, bytes):
        return "0x" + value.hex().upper()
    return str(value)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if self.path != PATH:
            return self.answer(404, "")
        try:
            call = ElementTree.fromstring(body).find("{http://schemas.xmlsoap.org/soap/envelope/}Body")[0]
            name = call.tag.split("}")[-1]
            if not (name[:1].isupper() and hasattr(Reader, name)):
                raise ValueError("Unknown operation " + name)
            result = getattr(self.server.reader, name)(**{p.tag.split("}")[-1]: p.text or "" for p in call})
        except Exception as e:
            fault = element("faultcode", "soap:Client") + element("faultstring", escape(str(e)))
            return self.answer(500, ENVELOPE % element("soap:Fault", fault))
        content = "".join(element(n, v) for n, v in result)
        self.answer(200, ENVELOPE % ('<%sResponse xmlns="%s">%s</%sResponse>' % (name, NS, content, name)))

    def answer(self, status, text):
        data = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8080)
    parser.add_argument("--db", default="server.db")
    args = parser.parse_args()
    new = not os.path.exists(args.db)
    db = sqlite3.connect(args.db, isolation_level=None)
    if new:
        with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "server.sql")) as f:
            db.executescript(f.read())
    server = HTTPServer(("127.0.0.1", args.port), Handler)
    server.reader = Reader(db)
    print("DBSyncServ stand-in on http://localhost:%d%s, database %s" % (args.port, PATH, args.db), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
