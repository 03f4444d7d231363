# Stand-in for the Sollevan Connect admin API: HTTPS + JSON, sessions, serves sample-data.json (reread per request).
import argparse, json, os, secrets, threading
from http.server import BaseHTTPRequestHandler
from https_server import serve

ARGS = None
SESSIONS = set()
LOCK = threading.Lock()


def load():
    with open(ARGS.data, encoding="utf-8") as f:
        return json.load(f)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"  # answers "Expect: 100-continue" and keeps connections alive

    def reply(self, code, obj):
        body = json.dumps(obj).encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_POST(self):
        length = int(self.headers.get("Content-Length") or 0)
        raw = self.rfile.read(length) if length else b""
        if self.path.rstrip("/") != "/api/login":
            return self.reply(404, {"error": "Not found: " + self.path})
        try:
            req = json.loads(raw.decode("utf-8") or "{}")
        except ValueError:
            return self.reply(400, {"error": "Request body is not JSON"})
        admin = load()["admin"]
        if str(req.get("user", "")).lower() != admin["user"].lower() or req.get("password") != admin["password"]:
            return self.reply(401, {"error": "Invalid user name or password"})
        session = secrets.token_hex(16)
        with LOCK:
            SESSIONS.add(session)
        self.reply(200, {"session": session})

    def do_GET(self):
        with LOCK:
            known = self.headers.get("X-Session", "") in SESSIONS
        if not known:
            return self.reply(401, {"error": "Not logged in"})
        data = load()
        parts = [p for p in self.path.split("?")[0].split("/") if p]
        if parts == ["api", "domains"]:
            return self.reply(200, {"domains": [{"id": d["id"], "name": d["name"]} for d in data["domains"]]})
        if parts == ["api", "publicfolders"]:
            return self.reply(200, {"publicfolders": data["publicfolders"]})
        if len(parts) == 4 and parts[:2] == ["api", "domains"] and parts[3] in ("users", "groups", "mailinglists", "resources"):
            name = parts[2].lower()
            domain = next((d for d in data["domains"] if name in (d["name"].lower(), d["id"].lower())), None)
            if domain is None:
                return self.reply(404, {"error": "Unknown domain " + parts[2]})
            items = [dict(i) for i in domain.get(parts[3], [])]
            if parts[3] == "users":
                for user in items:
                    user["folders"] = data["folders"]
            return self.reply(200, {parts[3]: items})
        self.reply(404, {"error": "Not found: " + self.path})

    def log_message(self, fmt, *args):
        print("%s - %s" % (self.address_string(), fmt % args), flush=True)


def main():
    global ARGS
    p = argparse.ArgumentParser()
    p.add_argument("--port", type=int, default=4040)
    p.add_argument("--data", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "sample-data.json"))
    p.add_argument("--cert", required=True)
    p.add_argument("--key", required=True)
    p.add_argument("--pidfile")
    ARGS = p.parse_args()
    serve(Handler, ARGS.port, ARGS.cert, ARGS.key, ARGS.pidfile)


if __name__ == "__main__":
    main()
