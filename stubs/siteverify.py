# Stand-in for reCAPTCHA's siteverify service, which can't be reached here: answers its form post as it does,
# with success only when a secret and a non-empty response token were posted.
import json, sys, urllib.parse
from http.server import BaseHTTPRequestHandler, HTTPServer


class SiteVerify(BaseHTTPRequestHandler):
    def do_POST(self):
        form = urllib.parse.parse_qs(self.rfile.read(int(self.headers["Content-Length"])).decode())
        self.send_response(200)
        self.end_headers()
        self.wfile.write(json.dumps({"success": bool(form.get("secret") and form.get("response"))}).encode())


HTTPServer(("127.0.0.1", int(sys.argv[1])), SiteVerify).serve_forever()
