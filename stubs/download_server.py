#!/usr/bin/env python3
"""Stand-in for the song download server that Downloader names.

Serves one folder on 127.0.0.1. The list address (a path ending in /FileURL.txt) answers with the
folder's files, one relative path a line, forward slashes, each line ending in a newline; a
resource address (a path holding /Resource/) answers with the file under the path that follows;
anything else is 404. The folder is read at each request. The game reaches it as a web proxy
(http_proxy), so request lines may carry the whole address.

Usage: download_server.py FOLDER [PORT]   (port 0 picks a free one; the port is printed first)
"""
import http.server
import os
import sys
import urllib.parse


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        path = urllib.parse.unquote(urllib.parse.urlsplit(self.path).path)
        root = os.path.realpath(self.server.folder)
        if path.endswith("/FileURL.txt"):
            names = []
            for top, _, files in os.walk(root):
                names += [os.path.relpath(os.path.join(top, f), root).replace(os.sep, "/") for f in files]
            return self.answer("".join(n + "\n" for n in sorted(names)).encode())
        if "/Resource/" in path:
            file = os.path.realpath(os.path.join(root, path.split("/Resource/", 1)[1]))
            if file.startswith(root + os.sep) and os.path.isfile(file):
                with open(file, "rb") as f:
                    return self.answer(f.read())
        self.send_error(404)

    def answer(self, body):
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    server = http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[2]) if len(sys.argv) > 2 else 0), Handler)
    server.folder = sys.argv[1]
    print(server.server_address[1], flush=True)
    server.serve_forever()
