#!/usr/bin/env python3
"""Stand-in for the central server that the users come from, which can't be reached here. It is
not that server's code: a small replacement written from what LoginServis.UpdateData asks of it.

Serves on 127.0.0.1:PORT, at GET /api/Kullanici/KullaniciList, the users held in FILE (a JSON list
of users with LoginResult's fields), read anew at each request, as a KullaniciListResult:
{"kullanicilar": [...]}.

Usage: merkez_stub.py FILE PORT
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

FILE, PORT = sys.argv[1], int(sys.argv[2])


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        if self.path != "/api/Kullanici/KullaniciList":
            self.send_error(404)
            return
        try:
            with open(FILE, encoding="utf-8") as f:
                users = json.load(f)
        except (OSError, ValueError) as error:
            self.send_error(500, str(error))
            return
        data = json.dumps({"kullanicilar": users}).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
