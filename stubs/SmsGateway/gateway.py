#!/usr/bin/env python3
"""Stand-in for the SMS gateway, which cannot be had here: a small HTTP server on 127.0.0.1.

POST / with the form fields auth, to and text sends a message: it is accepted only with an
authentication string listed in accounts.txt beside this file and a numeric phone number, then
recorded; the answer is "SMS has been sent successfully." or the reason it was refused.
GET /messages lists the recorded messages as JSON.
Usage: gateway.py PORT
"""
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

HERE = os.path.dirname(os.path.abspath(__file__))
with open(os.path.join(HERE, "accounts.txt")) as f:
    ACCOUNTS = set(f.read().split())
messages = []


class Gateway(BaseHTTPRequestHandler):
    def answer(self, text, content_type="text/plain"):
        body = text.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", content_type + "; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_POST(self):
        form = parse_qs(self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8"))
        auth, to, text = (form.get(name, [""])[0] for name in ("auth", "to", "text"))
        if auth not in ACCOUNTS:
            self.answer("Invalid authentication string.")
        elif not to.isdigit():
            self.answer("Invalid phone number.")
        elif not text.strip():
            self.answer("Message text required.")
        else:
            messages.append({"auth": auth, "to": to, "text": text})
            self.answer("SMS has been sent successfully.")

    def do_GET(self):
        self.answer(json.dumps(messages), "application/json")

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Gateway).serve_forever()
