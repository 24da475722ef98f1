# Stand-in for the social network's sign-in server, on 127.0.0.1 at the port given (0: a free one), which it prints.
import secrets, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit

class SignIn(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        query = parse_qs(url.query)
        if url.path != "/authorize" or "redirect_uri" not in query:
            return self.send_error(400)
        self.send_response(302)
        self.send_header("Location", "%s#access_token=%s&expires_in=86400&user_id=%s" % (
            query["redirect_uri"][0], secrets.token_hex(16), query.get("user_id", ["1"])[0]))
        self.end_headers()

server = HTTPServer(("127.0.0.1", int(sys.argv[1])), SignIn)
print(server.server_port, flush=True)
server.serve_forever()
