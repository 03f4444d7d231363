# Stand-in seeding for the Sollevan source IMAP: writes dovecot's passwd-file and sample Maildirs from sample-data.json.
import argparse, json, mailbox, os, random
from datetime import datetime, timezone
from email.message import EmailMessage
from email.utils import format_datetime, make_msgid

CAL = """BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Sollevan stand-in//EN\r\nBEGIN:VEVENT\r\nUID:{uid}\r\nDTSTAMP:{ts}\r
DTSTART:{ts}\r\nDURATION:PT1H\r\nSUMMARY:{subject}\r\n{rrule}END:VEVENT\r\nEND:VCALENDAR\r\n"""
VCARD = "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:{name}\r\nN:{last};{first};;;\r\nEMAIL:{mail}\r\nTEL:+36 1 555 {tel}\r\nEND:VCARD\r\n"


def message(sender, to, subject, when, body, attach=None):
    m = EmailMessage()
    m["From"], m["To"], m["Subject"] = sender, to, subject
    m["Date"], m["Message-ID"] = format_datetime(when), make_msgid(domain=sender.split("@")[-1])
    if attach and attach[1] in ("calendar", "vcard"):
        m.set_content(attach[2], subtype=attach[1])
    else:
        m.set_content(body)
        if attach:
            m.add_attachment(attach[2], maintype="application", subtype="octet-stream", filename=attach[0])
    return m


def store(box, msg, when, flags=""):
    mm = mailbox.MaildirMessage(msg)
    mm.set_subdir("cur")
    mm.set_flags(flags)
    mm.set_date(when.timestamp())  # file mtime = IMAP INTERNALDATE
    box.add(mm)


def folder(root, name):
    if name == "INBOX":
        return root
    return root.add_folder(name.replace("/", "."))  # Maildir++: Projects/2023 -> .Projects.2023


def seed_user(user, others, path, folders):
    rnd = random.Random(user["address"])
    os.makedirs(os.path.dirname(path), exist_ok=True)
    root = mailbox.Maildir(path, create=True)
    me, name = user["address"], user["name"]
    peer = lambda: rnd.choice(others)
    date = lambda: datetime(rnd.randint(2019, 2025), rnd.randint(1, 12), rnd.randint(1, 28), rnd.randint(7, 18),
                            rnd.randint(0, 59), tzinfo=timezone.utc)
    plan = {"INBOX": [("in", "Welcome to the team", "S"), ("in", "Quarterly report", "SF"), ("in", "Lunch on Friday?", "")],
            "Sent": [("out", "Re: Quarterly report", "S"), ("out", "Meeting notes", "S")],
            "Trash": [("in", "Old newsletter", "S")], "Drafts": [("out", "Draft: holiday plans", "D")],
            "Junk": [("spam", "You have won a prize", "")], "Notes": [("note", "Shopping list", "S")],
            "Calendar": [("cal", "Team meeting", "S"), ("cal", "Weekly stand-up", "S")],
            "Contacts": [("card", None, "S"), ("card", None, "S")],
            "Projects": [("in", "Project overview", "S")],
            "Projects/2023": [("in", "2023 kick-off", "SF"), ("out", "Budget 2023", "S")]}
    for fname in folders:
        box = folder(root, fname)
        for n, (kind, subject, flags) in enumerate(plan.get(fname, [])):
            when, other, attach = date(), peer(), None
            sender, to = (other["address"], me) if kind in ("in", "cal") else (me, other["address"])
            body = "Hello,\n\nthis is sample message %d of %s for %s.\n\nBest regards,\n%s\n" % (n + 1, fname, name, sender)
            if kind == "spam":
                sender = "winner@lottery.invalid"
            elif kind == "note":
                sender = to = me
            elif kind == "cal":
                ts = when.strftime("%Y%m%dT%H%M%SZ")
                attach = ("invite.ics", "calendar", CAL.format(uid="%s-%d@stand-in" % (user["id"], n), ts=ts, subject=subject,
                                                             rrule="RRULE:FREQ=WEEKLY;COUNT=10\r\n" if n else ""))
            elif kind == "card":
                first, last = other["name"].split(" ", 1)
                subject, sender, to = other["name"], me, me
                attach = ("card.vcf", "vcard", VCARD.format(name=other["name"], first=first, last=last, mail=other["address"],
                                                           tel=rnd.randint(1000, 9999)))
            store(box, message(sender, to, subject, when, body, attach), when, flags)
    if me.startswith("alice@"):  # one message over 1 MB
        when = datetime(2021, 6, 15, 10, 30, tzinfo=timezone.utc)
        blob = random.Random(7).randbytes(900 * 1024)
        store(root, message(others[0]["address"], me, "Big presentation", when, "The slides are attached.\n",
                            ("presentation.bin", "octet-stream", blob)), when, "S")


def main():
    p = argparse.ArgumentParser()
    p.add_argument("--data", required=True)
    p.add_argument("--mail", required=True, help="users' homes: MAIL/<domain>/<user>/Maildir")
    p.add_argument("--public", required=True, help="Maildir of the public namespace")
    p.add_argument("--passwd", required=True)
    a = p.parse_args()
    with open(a.data, encoding="utf-8") as f:
        data = json.load(f)
    users = [u for d in data["domains"] for u in d["users"]]
    with open(a.passwd, "w") as f:
        for addr in [data["admin"]["user"]] + [u["address"] for u in users]:
            f.write("%s:{PLAIN}%s\n" % (addr.lower(), data["master_password"]))
    for u in users:
        local, domain = u["address"].lower().split("@")
        seed_user(u, [o for o in users if o is not u], os.path.join(a.mail, domain, local, "Maildir"), data["folders"])
    pub = mailbox.Maildir(a.public, create=True)
    for i, pf in enumerate(data["publicfolders"]):
        box = folder(pub, pf["path"].split("/", 1)[1])
        for n in range(2 - i % 2):
            when = datetime(2020 + i + n, 3, 10 + n, 9, 0, tzinfo=timezone.utc)
            store(box, message(data["admin"]["user"], "all@" + pf["domain"], "%s #%d" % (pf["name"], n + 1), when,
                               "Public folder %s, item %d.\n" % (pf["name"], n + 1)), when, "S" if n else "")


if __name__ == "__main__":
    main()
