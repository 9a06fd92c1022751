#!/usr/bin/env python3
"""Stand-in for the school's Frog server (HTTP).

The real Frog server cannot be had here. This small server answers the calls the project's
programs make to it (written from the callers in 004_WelsaNo, 006_LanvaRa, 007_MISExtractor,
003_FDP, 005_LanroMexFdpRequest and 008_SIMSExtractorApp) and keeps what it receives in a data
folder so a person can read what arrived:

  /version_check.phtml                 answers its version number (--version)
  /server_check.phtml, /validation_check.phtml
                                       server and parental-engagement licence checks: always
                                       refused (200 with a body that never matches the answer)
  /catch.phtml                         chunked XML uploads: reassembled and stored per upload
  /photo_catch.phtml                   photos: stored
  /report_catch.phtml                  pupil reports: stored
  /aspect_summary.phtml                "aspects <ref> <ref>..." from the aspects received
  /api/1/                              FDP API: auth.whoAmI, users lookup by external id,
                                       imports.documents.import (plain form and multipart)
  /api/1/oauth1.php/request-token, /app/login, /api/1/oauth1.php/access-token
                                       OAuth 1.0 sign-in (signatures are not verified)

Standard library only. Run through the start script beside this file.
"""

import argparse
import base64
import binascii
import json
import os
import re
import secrets
import ssl
import sys
import threading
import time
import uuid
import xml.etree.ElementTree as ET
from datetime import datetime
from html import escape as html_escape
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, unquote_plus, urlsplit, quote
from xml.sax.saxutils import escape as xml_escape

USER_UUID_NAMESPACE = uuid.uuid5(uuid.NAMESPACE_URL, "frog-server-stand-in/users")


def now_text():
    return datetime.now().strftime("%Y-%m-%d %H:%M:%S")


def safe_name(text):
    """A file-name-safe form of text (letters, digits, dot, dash, underscore)."""
    text = re.sub(r"[^A-Za-z0-9._-]", "_", text or "")
    text = text.strip(".")
    return text or "_"


def parse_form_raw(text):
    """Splits a form-encoded body into name -> raw (still encoded) value, as PHP does with '&'.
    The first value of a repeated name wins."""
    fields = {}
    if not text:
        return fields
    for pair in text.split("&"):
        if not pair:
            continue
        name, _, value = pair.partition("=")
        name = unquote_plus(name)
        if name not in fields:
            fields[name] = value
    return fields


def form_text(raw):
    return unquote_plus(raw or "", encoding="utf-8", errors="replace")


def form_base64(raw):
    """A base64 form value: '+' may arrive encoded (%2B), as it is, or as a space."""
    value = unquote(raw or "").replace(" ", "+")
    return base64.b64decode(value, validate=True)


def parse_multipart(body, content_type):
    """Returns (fields, files) from a multipart/form-data body.
    files: name -> (filename, content type, bytes)."""
    m = re.search(r'boundary="?([^";]+)"?', content_type)
    if not m:
        raise ValueError("multipart body without boundary")
    boundary = b"--" + m.group(1).encode("latin-1")
    fields, files = {}, {}
    for part in body.split(boundary)[1:]:
        if part.startswith(b"--"):
            break
        if part.startswith(b"\r\n"):
            part = part[2:]
        head, sep, content = part.partition(b"\r\n\r\n")
        if not sep:
            continue
        if content.endswith(b"\r\n"):
            content = content[:-2]
        headers = {}
        for line in head.decode("utf-8", "replace").split("\r\n"):
            k, _, v = line.partition(":")
            headers[k.strip().lower()] = v.strip()
        disposition = headers.get("content-disposition", "")
        name_m = re.search(r'\bname="([^"]*)"', disposition)
        if not name_m:
            continue
        name = name_m.group(1)
        file_m = re.search(r'\bfilename="([^"]*)"', disposition)
        if file_m:
            files[name] = (file_m.group(1), headers.get("content-type", ""), content)
        elif name not in fields:
            fields[name] = content.decode("utf-8", "replace")
    return fields, files


def oauth_header_params(header):
    params = {}
    if header and header.strip().lower().startswith("oauth "):
        for k, v in re.findall(r'([A-Za-z0-9_]+)="([^"]*)"', header):
            params[unquote(k)] = unquote(v)
    return params


class State:
    """Everything the stand-in knows, kept in the data folder."""

    def __init__(self, data, version):
        self.data = os.path.abspath(data)
        self.version = version
        self.lock = threading.RLock()
        self.pending = {}          # (eid, throwno, r) -> upload in progress
        self.users = {}            # external id -> {"forename", "surname", "source"}
        self.aspects = []          # aspect refs, in the order received
        for sub in ("uploads", "photos", "reports", "documents"):
            os.makedirs(os.path.join(self.data, sub), exist_ok=True)
        self.oauth_file = os.path.join(self.data, "oauth.json")
        self.oauth = {"request_tokens": {}, "access_tokens": {}}
        if os.path.exists(self.oauth_file):
            with open(self.oauth_file, encoding="utf-8") as f:
                self.oauth.update(json.load(f))
        for name in sorted(os.listdir(os.path.join(self.data, "uploads"))):
            if name.endswith(".xml"):
                with open(os.path.join(self.data, "uploads", name), encoding="utf-8") as f:
                    self.learn_from_upload(f.read(), name)

    def path(self, *parts):
        return os.path.join(self.data, *parts)

    def log(self, line):
        with self.lock:
            with open(self.path("requests.log"), "a", encoding="utf-8") as f:
                f.write(now_text() + " " + line + "\n")

    def save_oauth(self):
        with open(self.oauth_file + ".tmp", "w", encoding="utf-8") as f:
            json.dump(self.oauth, f, indent=1)
        os.replace(self.oauth_file + ".tmp", self.oauth_file)

    # ---- what the uploads tell: pupils (FDP users) and aspects ----
    def learn_from_upload(self, xml_text, source):
        rows = []
        try:
            root = ET.fromstring(xml_text.lstrip("\ufeff"))
            for el in root:
                rows.append((el.tag, {c.tag: (c.text or "") for c in el}))
        except ET.ParseError:
            # Not well formed (e.g. cut short): read the rows that are there.
            for tag, inner in re.findall(r"<(Dt\w+)>(.*?)</\1>", xml_text, re.S):
                rows.append((tag, dict((k, v) for k, v in re.findall(r"<(\w+)>([^<]*)</\1>", inner))))
        with self.lock:
            for tag, cols in rows:
                if tag == "DtPupils" and cols.get("Ref"):
                    # Documents looks pupils up as "s" + LEA/school/pupil id, the pupil's Ref.
                    self.users["s" + cols["Ref"]] = {
                        "forename": cols.get("Forename", ""),
                        "surname": cols.get("Surname", ""),
                        "source": source}
                elif tag == "DtAspects" and cols.get("ID") and cols["ID"] not in self.aspects:
                    self.aspects.append(cols["ID"])

    def known_users(self):
        users = dict(self.users)
        seed = self.path("users.txt")
        if os.path.exists(seed):
            with open(seed, encoding="utf-8") as f:
                for line in f:
                    parts = line.strip().split(None, 2)
                    if parts and not parts[0].startswith("#"):
                        users.setdefault(parts[0], {
                            "forename": parts[1] if len(parts) > 1 else "",
                            "surname": parts[2] if len(parts) > 2 else "",
                            "source": "users.txt"})
        return users

    @staticmethod
    def user_uuid(external_id):
        return str(uuid.uuid5(USER_UUID_NAMESPACE, external_id))


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    server_version = "FrogServerStandIn/1"
    timeout = 120

    # ---------------------------------------------------------------- plumbing
    def setup(self):
        if isinstance(self.request, ssl.SSLSocket):
            self.request.settimeout(self.timeout)
            self.request.do_handshake()
        super().setup()

    def log_message(self, fmt, *args):
        sys.stderr.write("%s %s\n" % (now_text(), fmt % args))

    @property
    def state(self):
        return self.server.state

    def read_body(self):
        if self.headers.get("Transfer-Encoding", "").lower() == "chunked":
            body = b""
            while True:
                size = int(self.rfile.readline().split(b";")[0].strip() or b"0", 16)
                if size == 0:
                    while self.rfile.readline().strip():
                        pass
                    return body
                body += self.rfile.read(size)
                self.rfile.readline()
        length = int(self.headers.get("Content-Length") or 0)
        return self.rfile.read(length) if length else b""

    def reply(self, status, body, content_type="text/plain; charset=utf-8", note=""):
        data = body.encode("utf-8") if isinstance(body, str) else body
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        # One request per connection, the body ending where the connection closes (no
        # Content-Length): the callers never close their responses, and Mono frees a connection
        # for the next request only once it has read to the end of the stream.
        self.send_header("Connection", "close")
        self.close_connection = True
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(data)
        self.state.log("%s %s %s -> %d %s" % (
            "https" if isinstance(self.request, ssl.SSLSocket) else "http",
            self.command, self.path.split("?")[0], status, note))

    def do_GET(self):
        self.dispatch(b"")

    def do_HEAD(self):
        self.dispatch(b"")

    def do_POST(self):
        self.dispatch(self.read_body())

    def dispatch(self, body):
        path = urlsplit(self.path).path
        routes = {
            "/version_check.phtml": self.version_check,
            "/server_check.phtml": self.refuse_check,
            "/validation_check.phtml": self.refuse_check,
            "/catch.phtml": self.catch,
            "/photo_catch.phtml": self.photo_catch,
            "/report_catch.phtml": self.report_catch,
            "/aspect_summary.phtml": self.aspect_summary,
            "/api/1/oauth1.php/request-token": self.oauth_request_token,
            "/api/1/oauth1.php/access-token": self.oauth_access_token,
            "/app/login": self.app_login,
            "/api/1": self.api,
            "/api/1/": self.api,
            "/api/1/index.php": self.api,
            "/": self.index,
        }
        handler = routes.get(path)
        if handler is None:
            self.reply(404, "Not found: %s\n" % path)
            return
        try:
            handler(body)
        except Exception as exc:  # answer the client instead of dropping the connection
            self.log_message("error in %s: %r", path, exc)
            self.reply(500, "Server error: %s\n" % exc, note=repr(exc))

    def body_form(self, body):
        return parse_form_raw(body.decode("utf-8", "replace"))

    # ---------------------------------------------------------------- checks
    def version_check(self, body):
        self.reply(200, str(self.state.version), note="version %d" % self.state.version)

    def refuse_check(self, body):
        # The stand-in holds no licence and computes no answer: the body never equals the MD5
        # text the caller expects, so the check fails as on a server without the licence.
        self.reply(200, "REFUSED: this stand-in Frog server has no licence", note="refused")

    # ---------------------------------------------------------------- MIS uploads
    def catch(self, body):
        f = self.body_form(body)
        missing = [k for k in ("throwno", "eid", "r", "PART", "XMLDOC") if k not in f]
        part = re.fullmatch(r"(\d+)a(\d+)", form_text(f.get("PART", "")))
        if missing or not part or not (1 <= int(part.group(1)) <= int(part.group(2))):
            status = "ERROR: missing %s" % ",".join(missing) if missing else "ERROR: bad PART"
            self.reply(200, "<STATUS>%s</STATUS>" % status, "text/xml", note=status)
            return
        n, total = int(part.group(1)), int(part.group(2))
        eid, throwno, key = form_text(f["eid"]), form_text(f["throwno"]), form_text(f["r"])
        chunk = form_text(f["XMLDOC"])
        st = self.state
        with st.lock:
            upload_id = (eid, throwno, key)
            upload = st.pending.get(upload_id)
            if n == 1:
                upload = {"total": total, "parts": [], "started": now_text(),
                          "merge": form_text(f.get("merge", "")),
                          "merge_master": form_text(f.get("merge_master", ""))}
                st.pending[upload_id] = upload
            if upload is None or upload["total"] != total:
                st.pending.pop(upload_id, None)
                expected = 1
            else:
                expected = len(upload["parts"]) + 1
            if n != expected:
                status = "Part Required: %d" % expected
                self.reply(200, "<STATUS>%s</STATUS>" % status, "text/xml",
                           note="eid=%s throwno=%s part %d/%d: %s" % (eid, throwno, n, total, status))
                return
            upload["parts"].append(chunk)
            stored = ""
            if n == total:
                del st.pending[upload_id]
                xml_text = "".join(upload["parts"])
                seq = 1 + len([x for x in os.listdir(st.path("uploads")) if x.endswith(".xml")])
                name = "%04d-eid%s-throw%s" % (seq, safe_name(eid), safe_name(throwno))
                with open(st.path("uploads", name + ".xml"), "w", encoding="utf-8") as out:
                    out.write(xml_text)
                meta = {"eid": eid, "throwno": throwno, "r": key, "merge": upload["merge"],
                        "merge_master": upload["merge_master"], "parts": total,
                        "characters": len(xml_text), "started": upload["started"],
                        "finished": now_text()}
                with open(st.path("uploads", name + ".json"), "w", encoding="utf-8") as out:
                    json.dump(meta, out, indent=1)
                st.learn_from_upload(xml_text, name + ".xml")
                stored = " stored uploads/%s.xml" % name
        self.reply(200, "<STATUS>OK</STATUS>", "text/xml",
                   note="eid=%s throwno=%s part %d/%d OK%s" % (eid, throwno, n, total, stored))

    def catch_file(self, body, field, folder, what):
        f = self.body_form(body)
        missing = [k for k in ("id", "name", field) if k not in f]
        if missing:
            self.reply(400, "ERROR: missing %s\n" % ",".join(missing))
            return
        try:
            ref = form_base64(f["id"]).decode("utf-8", "replace")
            content = form_base64(f[field])
        except (binascii.Error, ValueError) as exc:
            self.reply(400, "ERROR: bad base64 (%s)\n" % exc)
            return
        name = form_text(f["name"])
        file_name = "%s-%s" % (safe_name(ref), safe_name(name))
        with open(self.state.path(folder, file_name), "wb") as out:
            out.write(content)
        text = "OK %s %s for %s stored as %s/%s (%d bytes)" % (
            what, name, ref, folder, file_name, len(content))
        self.reply(200, text, note=text)

    def photo_catch(self, body):
        self.catch_file(body, "image", "photos", "image")

    def report_catch(self, body):
        self.catch_file(body, "report", "reports", "report")

    def aspect_summary(self, body):
        with self.state.lock:
            refs = list(self.state.aspects)
        self.reply(200, "aspects " + " ".join(refs), note="%d aspects" % len(refs))

    # ---------------------------------------------------------------- OAuth 1.0
    def oauth_params(self, body):
        params = {}
        if body and "multipart/" not in self.headers.get("Content-Type", ""):
            params.update({k: form_text(v) for k, v in self.body_form(body).items()})
        params.update({k: form_text(v) for k, v in parse_form_raw(urlsplit(self.path).query).items()})
        params.update(oauth_header_params(self.headers.get("Authorization", "")))
        return params

    def oauth_problem(self, problem):
        self.reply(401, "oauth_problem=" + problem, "application/x-www-form-urlencoded", note=problem)

    def oauth_request_token(self, body):
        p = self.oauth_params(body)
        if not p.get("oauth_consumer_key"):
            self.oauth_problem("consumer_key_unknown")
            return
        token, secret = secrets.token_hex(16), secrets.token_hex(16)
        with self.state.lock:
            self.state.oauth["request_tokens"][token] = {
                "secret": secret, "consumer_key": p["oauth_consumer_key"],
                "callback": p.get("oauth_callback", "oob"),
                "verifier": "%08d" % secrets.randbelow(10 ** 8),
                "authorised": None, "created": now_text()}
            self.state.save_oauth()
        self.reply(200, "oauth_token=%s&oauth_token_secret=%s&oauth_callback_confirmed=true" % (token, secret),
                   "application/x-www-form-urlencoded", note="request token %s" % token)

    def app_login(self, body):
        p = self.oauth_params(body)
        token = p.get("oauth_token", "")
        with self.state.lock:
            rt = self.state.oauth["request_tokens"].get(token)
            if rt is not None and rt["authorised"] is None:
                rt["authorised"] = now_text()
                self.state.save_oauth()
        page = "<!DOCTYPE html>\n<html><head><title>Frog server stand-in - Authorise application</title></head><body>\n"
        if rt is None:
            page += "<h1>Unknown request token</h1>\n<p>The request token is unknown or was already used.</p>\n"
            status = 404
        else:
            page += ("<h1>Authorise application</h1>\n"
                     "<p>The application with consumer key <b>%s</b> has been given access.</p>\n"
                     "<p>Enter this code in the application:</p>\n"
                     "<p id=\"verifier\" style=\"font-size:200%%\"><code>%s</code></p>\n"
                     % (html_escape(rt["consumer_key"]), rt["verifier"]))
            if rt["callback"] and rt["callback"] != "oob":
                sep = "&" if "?" in rt["callback"] else "?"
                link = rt["callback"] + sep + "oauth_token=" + quote(token) + "&oauth_verifier=" + rt["verifier"]
                page += "<p><a href=\"%s\">Return to the application</a></p>\n" % html_escape(link)
            status = 200
        page += "</body></html>\n"
        self.reply(status, page, "text/html; charset=utf-8", note="token %s" % token)

    def oauth_access_token(self, body):
        p = self.oauth_params(body)
        token = p.get("oauth_token", "")
        with self.state.lock:
            rt = self.state.oauth["request_tokens"].get(token)
            if rt is None:
                self.oauth_problem("token_rejected")
                return
            if rt["authorised"] is None or p.get("oauth_verifier", "") != rt["verifier"]:
                self.oauth_problem("verifier_invalid")
                return
            if p.get("oauth_consumer_key") and p["oauth_consumer_key"] != rt["consumer_key"]:
                self.oauth_problem("consumer_key_rejected")
                return
            del self.state.oauth["request_tokens"][token]
            access, secret = secrets.token_hex(16), secrets.token_hex(16)
            self.state.oauth["access_tokens"][access] = {
                "secret": secret, "consumer_key": rt["consumer_key"],
                "authorised": rt["authorised"], "created": now_text()}
            self.state.save_oauth()
        self.reply(200, "oauth_token=%s&oauth_token_secret=%s" % (access, secret),
                   "application/x-www-form-urlencoded", note="access token %s" % access)

    # ---------------------------------------------------------------- FDP API
    def api_reply(self, code, message, data_xml="", note=""):
        xml = ("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<response><status><code>%d</code>"
               "<message>%s</message></status><data>%s</data></response>\n"
               % (code, xml_escape(message), data_xml))
        self.reply(200, xml, "text/xml; charset=utf-8", note=note or ("code %d %s" % (code, message)))

    def api(self, body):
        ctype = self.headers.get("Content-Type", "")
        files = {}
        params = {k: form_text(v) for k, v in parse_form_raw(urlsplit(self.path).query).items()}
        if "multipart/form-data" in ctype:
            fields, files = parse_multipart(body, ctype)
            params.update(fields)
        elif body:
            params.update({k: form_text(v) for k, v in self.body_form(body).items()})
        params.update(oauth_header_params(self.headers.get("Authorization", "")))
        method = params.get("method", "")
        methods = {
            "auth.whoAmI": self.api_who_am_i,
            "users.getInfo": self.api_user_lookup,
            "users.search": self.api_user_lookup,
            "imports.documents.import": self.api_documents_import,
        }
        if method not in methods:
            self.api_reply(2, "Unknown method: %s" % method)
            return
        methods[method](params, files)

    def api_who_am_i(self, params, files):
        token = params.get("oauth_token", "")
        with self.state.lock:
            at = self.state.oauth["access_tokens"].get(token)
        data = "<consumer_key>%s</consumer_key><oauth_token>%s</oauth_token><token_known>%d</token_known>" % (
            xml_escape(params.get("oauth_consumer_key", "")), xml_escape(token), 1 if at else 0)
        if at:
            data += "<authorised>%s</authorised>" % xml_escape(at["authorised"] or "")
        self.api_reply(0, "", data)

    def api_user_lookup(self, params, files):
        external_id = params.get("external_id", "")
        if not external_id:
            self.api_reply(1, "Missing parameter: external_id")
            return
        user = self.state.known_users().get(external_id)
        if user is None:
            self.api_reply(3, "User not found: %s" % external_id)
            return
        data = ("<user><uuid>%s</uuid><external_id>%s</external_id><firstname>%s</firstname>"
                "<surname>%s</surname></user>" % (
                    State.user_uuid(external_id), xml_escape(external_id),
                    xml_escape(user["forename"]), xml_escape(user["surname"])))
        self.api_reply(0, "", data, note="user %s" % external_id)

    def api_documents_import(self, params, files):
        missing = [k for k in ("external_id", "name", "category_name", "user_uuid") if not params.get(k)]
        if missing:
            self.api_reply(1, "Missing parameter: %s" % ",".join(missing))
            return
        users = self.state.known_users()
        owner = [e for e in users if State.user_uuid(e) == params["user_uuid"]]
        if not owner:
            self.api_reply(3, "Unknown user: %s" % params["user_uuid"])
            return
        try:
            created = float(params.get("creation_date", "0").replace(",", ".") or 0)
        except ValueError:
            created = 0.0
        folder = self.state.path("documents", safe_name(params["external_id"]))
        meta_file = os.path.join(folder, "document.json")
        with self.state.lock:
            old = None
            if os.path.exists(meta_file):
                with open(meta_file, encoding="utf-8") as f:
                    old = json.load(f)
            if old is not None and old["creation_seconds"] >= created:
                self.api_reply(4, "Current local copy is newer than replacement",
                               note="document %s up to date" % params["external_id"])
                return
            meta = {k: params.get(k, "") for k in ("external_id", "name", "description", "category_name",
                                                   "user_uuid", "file_type", "creation_date")}
            # 003's FDP client sends name and description percent-encoded as UTF-8.
            meta["name"], meta["description"] = unquote(meta["name"]), unquote(meta["description"])
            meta.update({"user_external_id": owner[0], "creation_seconds": created, "received": now_text()})
            upload = files.get("file")
            if upload is None:
                # The plain form carries no file: it only checks the import would be taken.
                with open(self.state.path("documents", "checks.log"), "a", encoding="utf-8") as f:
                    f.write(now_text() + " " + json.dumps(meta) + "\n")
                stored = "check only"
            else:
                os.makedirs(folder, exist_ok=True)
                for old_file in os.listdir(folder):
                    os.remove(os.path.join(folder, old_file))
                file_name = safe_name(upload[0] or params["name"])
                with open(os.path.join(folder, file_name), "wb") as f:
                    f.write(upload[2])
                meta.update({"file": file_name, "file_content_type": upload[1], "bytes": len(upload[2])})
                with open(meta_file, "w", encoding="utf-8") as f:
                    json.dump(meta, f, indent=1)
                stored = "stored documents/%s/%s" % (safe_name(params["external_id"]), file_name)
        data = "<document>%s</document>" % "".join(
            "<%s>%s</%s>" % (k, xml_escape(str(meta[k])), k)
            for k in ("external_id", "name", "category_name", "user_uuid", "file_type"))
        self.api_reply(0, "", data, note="document %s %s" % (params["external_id"], stored))

    # ---------------------------------------------------------------- index
    def index(self, body):
        st = self.state
        with st.lock:
            lines = ["Stand-in for the school's Frog server (version %d)" % st.version,
                     "data folder: %s" % st.data,
                     "uploads stored: %d" % len([x for x in os.listdir(st.path("uploads")) if x.endswith(".xml")]),
                     "uploads in progress: %d" % len(st.pending),
                     "photos: %d" % len(os.listdir(st.path("photos"))),
                     "reports: %d" % len(os.listdir(st.path("reports"))),
                     "documents: %d" % len([x for x in os.listdir(st.path("documents")) if x != "checks.log"]),
                     "users known: %d" % len(st.known_users()),
                     "aspects known: %d" % len(st.aspects)]
        self.reply(200, "\n".join(lines) + "\n")


class Server(ThreadingHTTPServer):
    daemon_threads = True

    def __init__(self, address, state, tls=None):
        self.state = state
        self.tls = tls
        super().__init__(address, Handler)

    def get_request(self):
        sock, addr = self.socket.accept()
        if self.tls is not None:
            # The handshake runs in the request's own thread (Handler.setup).
            sock = self.tls.wrap_socket(sock, server_side=True, do_handshake_on_connect=False)
        return sock, addr


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    ap = argparse.ArgumentParser(description="Stand-in for the school's Frog server (HTTP).")
    ap.add_argument("--data", default=os.path.join(here, "data"), help="folder for what is received")
    ap.add_argument("--host", default="127.0.0.1")
    ap.add_argument("--http-port", type=int, default=80)
    ap.add_argument("--https-port", type=int, default=443, help="0: no https")
    ap.add_argument("--cert", help="TLS certificate (PEM); needed for https")
    ap.add_argument("--key", help="TLS private key (PEM)")
    ap.add_argument("--version", type=int, default=90011, help="answer of version_check.phtml")
    args = ap.parse_args()

    state = State(args.data, args.version)
    servers = [Server((args.host, args.http_port), state)]
    if args.https_port:
        if not args.cert or not args.key:
            ap.error("--cert and --key are needed for https (or --https-port 0)")
        tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        tls.load_cert_chain(args.cert, args.key)
        servers.append(Server((args.host, args.https_port), state, tls))
    for s in servers[1:]:
        threading.Thread(target=s.serve_forever, daemon=True).start()
    print("%s Frog server stand-in: version %d, data %s, http %d, https %s" % (
        now_text(), args.version, state.data, args.http_port, args.https_port or "off"), flush=True)
    try:
        servers[0].serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
