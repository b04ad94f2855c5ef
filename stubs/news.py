# Stand-in for the news site's article feed: GET /articles?page=N serves that page of articles.json,
# 3 articles a page, [] past the end. Usage: python3 stubs/news.py [port]
import json, os, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse

ARTICLES = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "articles.json")))


class Feed(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        if url.path != "/articles":
            return self.send_error(404)
        page = int(parse_qs(url.query).get("page", ["1"])[0])
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.end_headers()
        self.wfile.write(json.dumps(ARTICLES[(page - 1) * 3:page * 3]).encode())


HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 5080), Feed).serve_forever()
