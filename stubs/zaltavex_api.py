# Stand-in for the ZaltaVex admin API: HTTPS at /zaltavexapi/, XML iq protocol (admin:iq:rpc), state in a JSON file.
import argparse, fnmatch, json, os, secrets, threading, time
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler
from https_server import serve
from xml.sax.saxutils import escape

ADMIN, ADMIN_PASS = "admin@target.test", "target-secret"
FIELDS = {"A_Name": "name", "A_Type": "type", "A_FullName": "fullname", "A_Description": "description",
          "A_AliasList": "aliases", "A_Members": "members", "U_Password": "password",
          "A_RemoteAddress": "remoteaddress", "A_AdminType": "admintype"}
TYPES = ("user", "group", "mailinglist", "resource")
ARGS, ST, TOKENS, SIDS = None, None, {}, {}
LOCK = threading.RLock()


class ApiError(Exception):
    def __init__(self, msg, code=200):
        super().__init__(msg)
        self.code = code


def txt(p, name):
    return "".join(p.find(name).itertext()).strip() if p is not None and p.find(name) is not None else ""


def kids(p, name):
    node = p.find(name) if p is not None else None
    return [] if node is None else list(node)


def items(p, name):
    return ["".join(i.itertext()).strip().lower() for i in kids(p, name)]


def account(email, must=True):
    email = email.lower()
    for a in ST["accounts"].values():
        if email == a["email"] or email in a["aliases"]:
            return a
    if must:
        raise ApiError("Unknown account " + email)


def new_account(email, domain, type_, **kw):
    a = {"email": email, "name": email.split("@")[0], "domain": domain, "type": type_, "fullname": "", "description": "",
         "password": "", "aliases": [], "members": [], "remoteaddress": "", "admintype": "0", "props": {}}
    a.update(kw)
    return a


def save():
    tmp = ARGS.state + ".tmp"
    with open(tmp, "w") as f:
        json.dump(ST, f, indent=1)
    os.replace(tmp, ARGS.state)
    with open(ARGS.passwd + ".tmp", "w") as f:
        f.writelines("%s:{PLAIN}%s\n" % (e, ADMIN_PASS) for e in sorted(ST["accounts"]))
    os.chmod(ARGS.passwd + ".tmp", 0o644)
    os.replace(ARGS.passwd + ".tmp", ARGS.passwd)


def prop_item(name, v):
    if v is None:
        pv = "<classname>tpropertynovalue</classname>"
    elif isinstance(v, list):
        pv = "<classname>tpropertystringlist</classname><val>%s</val>" % "".join("<item>%s</item>" % escape(x) for x in v)
    else:
        pv = "<classname>tpropertystring</classname><val>%s</val>" % escape(str(v))
    return "<item><apiproperty><propname>%s</propname></apiproperty><propertyval>%s</propertyval></item>" % (escape(name), pv)


def run(cmd, p, user):
    if cmd == "getdomainsinfolist":
        return "".join("<item><name>%s</name></item>" % escape(d) for d in ST["domains"])
    if cmd == "createdomain":
        d = txt(p, "domainstr").lower()
        if not d:
            raise ApiError("Missing domainstr")
        if d in ST["domains"]:
            raise ApiError("Domain already exists")
        ST["domains"].append(d)
        return "<result>1</result>"
    if cmd == "createaccount":
        d, name, type_ = txt(p, "domainstr").lower(), txt(p, "name").lower(), txt(p, "type").lower() or "user"
        if d not in ST["domains"]:
            raise ApiError("Unknown domain " + d)
        if type_ not in TYPES:
            raise ApiError("Unknown account type " + type_)
        email = name if "@" in name else name + "@" + d
        if not name or account(email, False):
            raise ApiError("Account already exists")
        aliases = [a if "@" in a else a + "@" + d for a in items(p, "aliases")]
        for a in aliases:
            if account(a, False):
                raise ApiError("Alias already in use: " + a)
        ST["accounts"][email] = new_account(email, d, type_, fullname=txt(p, "fullname"), description=txt(p, "description"),
                                            password=txt(p, "password"), aliases=aliases, members=items(p, "members"),
                                            remoteaddress=txt(p, "remoteaddress"))
        return "<result>1</result>"
    if cmd == "setaccountmembers":
        a = account(txt(p, "accountemail"))
        if a["type"] == "user":
            raise ApiError("Account %s has no members" % a["email"])
        a["members"] = items(p, "members")
        return "<result>1</result>"
    if cmd == "getaccountsinfolist":
        d, mask = txt(p, "domainstr").lower(), txt(p.find("filter"), "namemask").lower() or "*"
        if d and d not in ST["domains"]:
            raise ApiError("Unknown domain " + d)
        found = [a for a in ST["accounts"].values() if (not d or a["domain"] == d) and
                 any(fnmatch.fnmatchcase(n, mask) for n in [a["email"], a["name"]] + a["aliases"])]
        return "".join("<item><name>%s</name><email>%s</email><type>%s</type><admintype>%s</admintype><fullname>%s</fullname></item>"
                       % tuple(escape(a[k]) for k in ("name", "email", "type", "admintype", "fullname")) for a in found)
    if cmd in ("getaccountproperties", "getmyproperties"):
        a = account(txt(p, "accountemail") or user)
        out = []
        for n in [txt(i, "propname") for i in kids(p, "accountpropertylist")]:
            v = ST["server"].get(n) if n.startswith("C_") else a[FIELDS[n]] if n in FIELDS else a["props"].get(n)
            out.append(prop_item(n, v))
        return "".join(out)
    if cmd == "setaccountproperties":
        a = account(txt(p, "accountemail") or user)
        for i in kids(p, "propertyvaluelist"):
            n, pv = txt(i.find("apiproperty"), "propname"), i.find("propertyval")
            val = pv.find("val") if pv is not None else None
            if val is not None and val.find("item") is not None:
                v = ["".join(x.itertext()).strip() for x in val.findall("item")]
            else:
                v = "".join((val if val is not None else pv).itertext()).strip() if pv is not None else ""
            if n.startswith("C_"):
                ST["server"][n] = v
            elif FIELDS.get(n) in ("aliases", "members"):
                a[FIELDS[n]] = [x.strip().lower() for x in (v if isinstance(v, list) else v.replace(",", "\n").splitlines()) if x.strip()]
            elif n in FIELDS:
                a[FIELDS[n]] = v if isinstance(v, str) else "\n".join(v)
            else:
                a["props"][n] = v
        return "<result>1</result>"
    if cmd in ("getrulesinfolist", "addrule", "deleterule", "getrule"):
        rules = ST["rules"].setdefault(account(txt(p, "who") or user)["email"], [])
        if cmd == "getrulesinfolist":
            off, cnt = int(txt(p, "offset") or 0), int(txt(p, "count") or 100)
            return "".join("<item><ruleid>%s</ruleid><title>%s</title></item>" % (r["id"], escape(r["title"]))
                           for r in rules[off:off + cnt])
        if cmd == "addrule":
            r = {"id": str(ST["nextrule"]), "title": txt(p.find("rulesettings"), "title"),
                 "xml": "".join(ET.tostring(c, encoding="unicode") for c in kids(p, "rulesettings"))}
            ST["nextrule"] += 1
            rules.append(r)
            return "<result>1</result><ruleid>%s</ruleid>" % r["id"]
        r = next((r for r in rules if r["id"] == txt(p, "ruleid")), None)
        if r is None:
            raise ApiError("Unknown rule " + txt(p, "ruleid"))
        if cmd == "getrule":
            return "<ruleid>%s</ruleid>%s" % (r["id"], r["xml"])
        rules.remove(r)
        return "<result>1</result>"
    raise ApiError("Unknown command " + cmd)


def handle(body):
    iq = ET.fromstring(body)
    for e in iq.iter():
        e.tag = e.tag.split("}")[-1]
    q = iq.find("query")
    cmd, p = txt(q, "commandname").lower(), q.find("commandparams") if q is not None else None
    p = p if p is not None else ET.Element("commandparams")
    if cmd == "getauthtoken":
        if txt(p, "email").lower() != ADMIN or txt(p, "password") != ADMIN_PASS:
            raise ApiError("Invalid user name or password", 401)
        token = secrets.token_hex(16)
        TOKENS[token] = ADMIN
        return None, "<authtoken>%s</authtoken>" % token, cmd
    if cmd == "authenticatetoken":
        if txt(p, "token") not in TOKENS:
            raise ApiError("Invalid token", 401)
        sid = secrets.token_hex(16)
        SIDS[sid] = TOKENS[txt(p, "token")]
        return sid, "", cmd
    sid = iq.get("sid", "")
    if sid not in SIDS:
        raise ApiError("Invalid session", 401)
    result = run(cmd, p, SIDS[sid])
    if not cmd.startswith("get"):
        save()
    return sid, result, cmd


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"  # answers "Expect: 100-continue" and keeps connections alive

    def reply(self, code, text):
        body = text.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        if self.path.split("?")[0].rstrip("/") != "/zaltavexapi":
            return self.reply(404, "<error>Not found</error>")
        code, err = 200, None
        try:
            with LOCK:
                sid, result, cmd = handle(body)
            if cmd == "createaccount":
                # dovecot stats its passwd-file at most once a second: answer only in a later second than the write
                time.sleep(1.02 - time.time() % 1)
        except ApiError as e:
            code, err = e.code, str(e)
        except (ET.ParseError, AttributeError, ValueError) as e:
            err = "Malformed request: %s" % e
        if err is not None:
            return self.reply(code, "<iq type='error'><query xmlns='admin:iq:rpc'><error>%s</error></query></iq>" % escape(err))
        self.reply(200, "<iq sid='%s' type='result'><query xmlns='admin:iq:rpc'>%s</query></iq>" % (sid or "", result))

    def log_message(self, fmt, *args):
        print("%s - %s" % (self.address_string(), fmt % args), flush=True)


def main():
    global ARGS, ST
    p = argparse.ArgumentParser()
    p.add_argument("--port", type=int, default=4041)
    p.add_argument("--state", required=True, help="JSON file with domains, accounts and rules")
    p.add_argument("--passwd", required=True, help="dovecot passwd-file written for the target IMAP")
    p.add_argument("--mailpath", required=True, help="the target IMAP's mail folder (C_System_Storage_Dir_MailPath)")
    p.add_argument("--cert", required=True)
    p.add_argument("--key", required=True)
    p.add_argument("--pidfile")
    ARGS = p.parse_args()
    if os.path.exists(ARGS.state):
        with open(ARGS.state) as f:
            ST = json.load(f)
    else:
        ST = {"domains": ["target.test"], "rules": {}, "nextrule": 1,
              "accounts": {ADMIN: new_account(ADMIN, "target.test", "user", fullname="Administrator", admintype="1")}}
    ST["server"] = dict(ST.get("server", {}), C_Version="14.0", C_OS="Linux", C_System_Storage_Dir_MailPath=ARGS.mailpath,
                        C_GW_SuperUser="gwsuper@target.test", C_GW_SuperPass="gwsuper-secret")
    save()
    serve(Handler, ARGS.port, ARGS.cert, ARGS.key, ARGS.pidfile)


if __name__ == "__main__":
    main()
