#!/usr/bin/env python3
"""Stand-in for Google's OAuth token server and for Firebase Cloud Messaging (FCM), which can't
be reached here. It is not Google's code: a small replacement written from what FirebaseAdmin
asks of them, so that the program's own Firebase code runs unchanged.

At start it writes into DIR a service-account file (its key made by openssl, its token_uri
pointing at this server) and a certificate for fcm.googleapis.com, then serves on 127.0.0.1:PORT:
- POST /token: checks the service account's signed JWT assertion and hands out an access token;
- CONNECT fcm.googleapis.com:443, as the HTTPS proxy that the program is given: it ends TLS with
  its own certificate and answers POST /v1/projects/{id}/messages:send, for an access token it
  handed out, with {"name": "projects/{id}/messages/N"}, appending each message to DIR/mesajlar.log;
  like FCM, it refuses a message without a token or whose notification and data pass 4096 bytes.

Usage: google_stub.py DIR PORT  (then GOOGLE_APPLICATION_CREDENTIALS=DIR/hizmet-hesabi.json,
HTTPS_PROXY=http://127.0.0.1:PORT, SSL_CERT_FILE=DIR/fcm.pem)
"""
import base64
import itertools
import json
import os
import re
import secrets
import ssl
import subprocess
import sys
import tempfile
import threading
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

DIR, PORT = sys.argv[1], int(sys.argv[2])
PROJECT = "backend-yerel"
EMAIL = "firebase@backend-yerel.iam.gserviceaccount.com"
os.makedirs(DIR, exist_ok=True)
path = lambda name: os.path.join(DIR, name)


def openssl(*args):
    subprocess.run(["openssl", *args], check=True, capture_output=True)


openssl("genrsa", "-out", path("anahtar.pem"), "2048")
openssl("rsa", "-in", path("anahtar.pem"), "-pubout", "-out", path("acik-anahtar.pem"))
openssl("req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "30", "-subj", "/CN=fcm.googleapis.com",
        "-addext", "subjectAltName=DNS:fcm.googleapis.com",
        "-keyout", path("fcm-anahtar.pem"), "-out", path("fcm.pem"))
with open(path("anahtar.pem")) as f:
    private_key = f.read()
TOKEN_URI = f"http://127.0.0.1:{PORT}/token"
with open(path("hizmet-hesabi.json"), "w") as f:
    json.dump({"type": "service_account", "project_id": PROJECT, "private_key_id": "yerel",
               "private_key": private_key, "client_email": EMAIL, "client_id": "1",
               "token_uri": TOKEN_URI}, f)

tls = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
tls.load_cert_chain(path("fcm.pem"), path("fcm-anahtar.pem"))
access_tokens = set()
message_numbers = itertools.count(1)
lock = threading.Lock()


def b64decode(part):
    return base64.urlsafe_b64decode(part + "=" * (-len(part) % 4))


def assertion_valid(assertion):
    """RS256 signature by the service account's key, issued by it, for this token_uri."""
    try:
        header, payload, signature = assertion.split(".")
        claims = json.loads(b64decode(payload))
        if json.loads(b64decode(header)).get("alg") != "RS256" or claims.get("iss") != EMAIL \
                or claims.get("aud") != TOKEN_URI:
            return False
        with tempfile.TemporaryDirectory() as tmp:
            with open(os.path.join(tmp, "data"), "w") as f:
                f.write(f"{header}.{payload}")
            with open(os.path.join(tmp, "sig"), "wb") as f:
                f.write(b64decode(signature))
            check = subprocess.run(["openssl", "dgst", "-sha256", "-verify", path("acik-anahtar.pem"),
                                    "-signature", os.path.join(tmp, "sig"), os.path.join(tmp, "data")],
                                   capture_output=True)
        return check.returncode == 0
    except ValueError:
        return False


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self, status, body):
        data = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_CONNECT(self):
        if self.path != "fcm.googleapis.com:443":
            self.answer(502, {"error": "only fcm.googleapis.com is served here"})
            self.close_connection = True
            return
        self.send_response(200, "Connection established")
        self.end_headers()
        # What follows on this connection is HTTPS to fcm.googleapis.com, ended here.
        self.connection = tls.wrap_socket(self.connection, server_side=True)
        self.rfile = self.connection.makefile("rb")
        self.wfile = self.connection.makefile("wb")

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if self.path == "/token":
            form = urllib.parse.parse_qs(body.decode())
            if form.get("grant_type") != ["urn:ietf:params:oauth:grant-type:jwt-bearer"] \
                    or not assertion_valid(form.get("assertion", [""])[0]):
                return self.answer(400, {"error": "invalid_grant"})
            token = secrets.token_urlsafe(24)
            with lock:
                access_tokens.add(token)
            return self.answer(200, {"access_token": token, "token_type": "Bearer", "expires_in": 3600})
        match = re.fullmatch(r"/v1/projects/([^/]+)/messages:send", self.path)
        if not match:
            return self.answer(404, {"error": {"code": 404, "status": "NOT_FOUND"}})
        if self.headers.get("Authorization", "").removeprefix("Bearer ") not in access_tokens:
            return self.answer(401, {"error": {"code": 401, "status": "UNAUTHENTICATED"}})
        message = json.loads(body).get("message") or {}
        if not message.get("token"):
            return self.answer(400, {"error": {"code": 400, "status": "INVALID_ARGUMENT",
                                               "message": "The registration token is missing."}})
        if len(json.dumps({k: message.get(k) for k in ("notification", "data")}).encode()) > 4096:
            return self.answer(400, {"error": {"code": 400, "status": "INVALID_ARGUMENT",
                                               "message": "Message is too big."}})
        with lock:
            name = f"projects/{match.group(1)}/messages/{next(message_numbers)}"
            with open(path("mesajlar.log"), "a") as f:
                f.write(json.dumps({"name": name, "message": message}) + "\n")
        self.answer(200, {"name": name})


ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
