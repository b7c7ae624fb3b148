#!/usr/bin/python3
"""Stand-in for the outside servers that the back end reaches, on 127.0.0.1 only:
- the SMS gateway (infobip style): POST /sms/2/text/advanced with Basic credentials;
- the messenger push service: POST to any path ending in /push (JSON {map, user_id, apikey, payload});
- the Visicom geocoder: GET /data-api/<version>/<lang>/search/{adm_settlement|adr_address}.json,
  and Google's geocoder (GET /maps/api/geocode/json?address=..), both answered from places.json;
- a photo host: GET /photos/<any name> serves the photo of this folder (photo.png);
- an SMTP server for mail (aiosmtpd) on port 2525.
Each SMS, push and mail is recorded in memory and appended as a JSON line to <kind>.jsonl in the folder
$CITYSERVER_OUTSIDE_DIR (default /tmp/cityserver-outside), which a restart reads back; GET
/_records/<kind> (sms, push, mail) answers the JSON array of the records, oldest first.
Ports: $OUTSIDE_HTTP_PORT (8089), $OUTSIDE_SMTP_PORT (2525). Run: /usr/bin/python3 server.py
"""
import base64, email, email.policy, json, math, os, re, threading, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs
from aiosmtpd.controller import Controller

HERE = os.path.dirname(os.path.abspath(__file__))
RECORDS_DIR = os.environ.get("CITYSERVER_OUTSIDE_DIR", "/tmp/cityserver-outside")
PLACES = json.load(open(os.path.join(HERE, "places.json"), encoding="utf-8"))["settlements"]
records = {"sms": [], "push": [], "mail": []}
lock = threading.Lock()


def record(kind, item):
    item = dict(item, time=time.strftime("%Y-%m-%dT%H:%M:%S"))
    with lock:
        records[kind].append(item)
        with open(os.path.join(RECORDS_DIR, kind + ".jsonl"), "a", encoding="utf-8") as f:
            f.write(json.dumps(item, ensure_ascii=False) + "\n")


def parts_of(text):
    return [p.strip().casefold() for p in (text or "").split(",") if p.strip()]


def find_settlement(text):
    parts = parts_of(text)
    return next((s for s in PLACES if s["name"].casefold() in parts), None)


def find_address(text):
    """(settlement, street, house) named by 'city, [type] street, house' in any order, or None."""
    parts, settlement = parts_of(text), find_settlement(text)
    for street in settlement["streets"] if settlement else []:
        name = street["name"].casefold()
        if any(p == name or p.endswith(" " + name) for p in parts):
            house = next((h for h in street["houses"] if h.casefold() in parts), None)
            if house is not None:
                return settlement, street, house
    return None


def nearest_address(lng, lat, radius):
    """The address closest to the point within radius metres, or None."""
    best = None
    for s in PLACES:
        for street in s["streets"]:
            for house, (hlng, hlat) in street["houses"].items():
                dy = (hlat - lat) * 111320
                dx = (hlng - lng) * 111320 * math.cos(math.radians(lat))
                d = math.hypot(dx, dy)
                if d <= radius and (best is None or d < best[0]):
                    best = (d, s, street, house)
    return best and best[1:]


def address_feature(found, lang):
    if not found:
        return {}
    s, street, house = found
    return {"type": "Feature", "geo_centroid": {"type": "Point", "coordinates": street["houses"][house]},
            "properties": {"name": house, "street": street["name"], "street_type": street["type"],
                           "settlement": s["name"], "settlement_type": s["type"], "lang": lang}}


def settlement_feature(s, lang):
    if not s:
        return {}
    return {"type": "Feature", "geo_centroid": {"type": "Point", "coordinates": s["coordinates"]},
            "properties": {"name": s["name"], "type": s["type"], "lang": lang}}


class Handler(BaseHTTPRequestHandler):
    def reply(self, status, body, content_type="application/json; charset=utf-8"):
        data = body if isinstance(body, bytes) else json.dumps(body, ensure_ascii=False).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        url = urlsplit(self.path)
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        m = re.fullmatch(r"/data-api/[\d.]+/(\w+)/search/(adm_settlement|adr_address)\.json", url.path)
        if m:
            if not q.get("key"):
                return self.reply(403, {"status": "error", "message": "key is required"})
            lang, category = m.groups()
            if category == "adm_settlement":
                return self.reply(200, settlement_feature(find_settlement(q.get("text")), lang))
            if "near" in q:
                lng, lat = (float(v) for v in q["near"].split(","))
                return self.reply(200, address_feature(nearest_address(lng, lat, float(q.get("radius", 500))), lang))
            return self.reply(200, address_feature(find_address(q.get("text")), lang))
        if url.path == "/maps/api/geocode/json":
            found = find_address(q.get("address"))
            results = [{"formatted_address": "%s %s, %s, %s" % (found[1]["type"], found[1]["name"], found[2], found[0]["name"]),
                        "geometry": {"location": dict(zip(("lng", "lat"), found[1]["houses"][found[2]]))}}] if found else []
            body = json.dumps({"results": results, "status": "OK" if results else "ZERO_RESULTS"},
                              ensure_ascii=False, indent=3, separators=(",", " : "))  # Google's own layout
            return self.reply(200, body.encode("utf-8"))
        if re.fullmatch(r"/photos/[^/]+", url.path):
            return self.reply(200, open(os.path.join(HERE, "photo.png"), "rb").read(), "image/png")
        m = re.fullmatch(r"/_records/(sms|push|mail)", url.path)
        if m:
            with lock:
                return self.reply(200, list(records[m.group(1)]))
        self.reply(404, {"status": "error", "message": "no such resource: " + url.path})

    def do_POST(self):
        path = urlsplit(self.path).path
        try:
            body = json.loads(self.rfile.read(int(self.headers.get("Content-Length") or 0)) or b"{}")
        except ValueError:
            return self.reply(400, {"status": "error", "message": "body is not JSON"})
        if path == "/sms/2/text/advanced":
            auth = self.headers.get("Authorization", "")
            if not auth.startswith("Basic "):
                return self.reply(401, {"requestError": {"serviceException": {"messageId": "UNAUTHORIZED"}}})
            login = base64.b64decode(auth[6:]).decode("utf-8").split(":", 1)[0]
            sent = []
            for message in body.get("messages", []):
                for d in message.get("destinations", []):
                    record("sms", {"to": d.get("to"), "text": message.get("text"), "messageId": d.get("messageId"), "login": login})
                    sent.append({"to": d.get("to"), "messageId": d.get("messageId"),
                                 "status": {"groupId": 1, "groupName": "PENDING", "name": "PENDING_ENROUTE"}})
            return self.reply(200, {"bulkId": "bulk-%d" % len(records["sms"]), "messages": sent})
        if path.endswith("/push"):
            record("push", {"path": path, **{k: body.get(k) for k in ("map", "user_id", "apikey", "payload")}})
            return self.reply(200, {"status": "ok", "map": body.get("map"), "user_id": body.get("user_id")})
        self.reply(404, {"status": "error", "message": "no such resource: " + path})


class Server(ThreadingHTTPServer):
    request_queue_size = 64


class MailHandler:
    async def handle_DATA(self, server, session, envelope):
        msg = email.message_from_bytes(envelope.original_content or envelope.content, policy=email.policy.default)
        part = msg.get_body(preferencelist=("plain", "html"))
        record("mail", {"from": envelope.mail_from, "to": list(envelope.rcpt_tos), "subject": str(msg["subject"] or ""),
                        "body": part.get_content() if part else ""})
        return "250 Message accepted for delivery"


if __name__ == "__main__":
    os.makedirs(RECORDS_DIR, exist_ok=True)
    for kind in records:
        if os.path.isfile(os.path.join(RECORDS_DIR, kind + ".jsonl")):
            records[kind] = [json.loads(l) for l in open(os.path.join(RECORDS_DIR, kind + ".jsonl"), encoding="utf-8") if l.strip()]
    smtp = Controller(MailHandler(), hostname="127.0.0.1", port=int(os.environ.get("OUTSIDE_SMTP_PORT", 2525)))
    smtp.start()
    try:
        Server(("127.0.0.1", int(os.environ.get("OUTSIDE_HTTP_PORT", 8089))), Handler).serve_forever()
    finally:
        smtp.stop()
