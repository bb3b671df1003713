#!/usr/bin/env python3
"""Stand-in for the search and sign-in server that the widget talks to.

Usage: sdserver.py PORT USER PASSWORD FOLDER
Listens on 127.0.0.1:PORT. A request without USER:PASSWORD as HTTP Basic credentials gets 401.
With them, ?q=WORD lists the files under FOLDER whose names contain WORD (ignoring case); any other
request gets 200."""
import base64, html, os, sys, urllib.parse
from http.server import BaseHTTPRequestHandler, HTTPServer

port, user, password, folder = sys.argv[1:5]
expected = "Basic " + base64.b64encode(f"{user}:{password}".encode()).decode()


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        if self.headers.get("Authorization") != expected:
            self.send_response(401)
            self.send_header("WWW-Authenticate", 'Basic realm="SD"')
            self.end_headers()
            return
        query = urllib.parse.parse_qs(urllib.parse.urlsplit(self.path).query).get("q")
        body = "<html><body>"
        if query:
            word = query[0].lower()
            hits = [os.path.relpath(os.path.join(d, f), folder)
                    for d, _, files in os.walk(folder) for f in files if word in f.lower()]
            body += "<ul>" + "".join(f"<li>{html.escape(h)}</li>" for h in sorted(hits)) + "</ul>"
        body = (body + "</body></html>").encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", int(port)), Handler).serve_forever()
