#!/usr/bin/env python3
"""Stand-in for the sign-in module's update server (http://signin-updates.example), which can't be
reached here (a stub, not the real server). On 127.0.0.1 at the port it is given, reached as an HTTP
proxy, it answers GET /api/signinapi.asp for that host with the newest version, read from
version.txt beside this file. Usage: server.py PORT"""
import http.server, os, sys, urllib.parse

VERSION = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'version.txt')


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        host = url.hostname or self.headers.get('Host', '').split(':')[0]
        if host != 'signin-updates.example' or url.path != '/api/signinapi.asp':
            self.send_error(404)
            return
        with open(VERSION, 'rb') as f:
            body = f.read()
        self.send_response(200)
        self.send_header('Content-Type', 'text/plain; charset=utf-8')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == '__main__':
    server = http.server.ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler)
    print('update server stand-in on 127.0.0.1:%s' % sys.argv[1], flush=True)
    server.serve_forever()
