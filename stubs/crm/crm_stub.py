#!/usr/bin/env python3
"""STAND-IN for the Elvafen CRM web server, which cannot be had on these machines.

A small working server for exactly the calls that ElvafenClient makes (routes in
003/src/Communication/ElvafenRoutes.cs). Every call needs "Authorization: Bearer <token>" with the
token it was started with (401 otherwise). Leads, customers, create-info, Winner settings and the
designs of the quotes it starts with come from a data file (crm-data.json beside this file).
Uploaded design zips are kept in a store folder and each gets the next quote id; stored zips are
served back by quote id; cloud credentials and customer numbers it is sent are kept.

    python3 crm_stub.py --token TOKEN [--port 0] [--store DIR] [--data FILE] [--cert C --key K]

Prints "listening on <url>" once it accepts calls.
"""
import argparse
import io
import json
import os
import re
import ssl
import tempfile
import threading
import uuid
import zipfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

IDENTIFIER = re.compile(r"T([0-9]+)L([0-9]+)(?:Q([0-9]+))?")


class Crm:
    def __init__(self, data, store):
        self.data = data
        self.store = store
        self.lock = threading.Lock()
        self.quotes = {}
        self.customer_numbers = {}
        self.cloud_credentials = None
        for quote_id, quote in data.get("quotes", {}).items():
            name = f"T{quote['quoteTypeId']}L{quote['leadId']}Q{quote_id}.drw"
            self.save_design(int(quote_id), quote["leadId"], make_zip(name, quote["drawing"].encode()))

    def lead(self, lead_id):
        return self.data["leads"].get(str(lead_id))

    def save_design(self, quote_id, lead_id, content):
        with open(os.path.join(self.store, f"{quote_id}.zip"), "wb") as f:
            f.write(content)
        self.quotes[quote_id] = lead_id

    def store_design(self, content):
        names = zipfile.ZipFile(io.BytesIO(content)).namelist()
        match = next((m for m in map(IDENTIFIER.search, names) if m), None)
        if match is None or self.lead(match.group(2)) is None:
            return None
        with self.lock:
            quote_id = max(self.quotes, default=0) + 1
            self.save_design(quote_id, int(match.group(2)), content)
        return quote_id


def make_zip(name, content):
    buffer = io.BytesIO()
    with zipfile.ZipFile(buffer, "w") as archive:
        archive.writestr(name, content)
    return buffer.getvalue()


class Handler(BaseHTTPRequestHandler):
    crm = None
    token = None

    def answer(self, status, body=None, content_type="application/json"):
        content = body if isinstance(body, bytes) else json.dumps(body).encode() if body is not None else b""
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(content)))
        self.end_headers()
        self.wfile.write(content)

    def body(self):
        return self.rfile.read(int(self.headers.get("Content-Length", 0)))

    def route(self, method):
        if self.headers.get("Authorization") != f"Bearer {self.token}":
            return self.answer(401, {"error": "unauthorised"})
        url = urlparse(self.path)
        parts = url.path.strip("/").split("/")
        if parts[:2] != ["api", "winner"]:
            return self.answer(404, {"error": "not found"})
        call = (method, "/".join(re.sub(r"^[0-9]+$", "{id}", p) for p in parts[2:]))
        ids = [int(p) for p in parts if p.isdigit()]
        crm = self.crm
        if call == ("GET", "validate"):
            return self.answer(200, {"valid": True})
        if call == ("GET", "settings"):
            return self.answer(200, crm.data["winnerSettings"])
        if call == ("GET", "createinfo"):
            lead = crm.lead(parse_qs(url.query).get("leadId", [""])[0])
            return self.answer(200, lead["createInfo"]) if lead else self.answer(404, {"error": "unknown lead"})
        if call == ("GET", "customers/{id}"):
            lead = crm.lead(ids[0])
            if lead is None:
                return self.answer(404, {"error": "unknown lead"})
            customer = dict(lead["customer"])
            customer["CustomerNumber"] = crm.customer_numbers.get(customer["CustomerId"], customer.get("CustomerNumber"))
            return self.answer(200, customer)
        if call == ("POST", "customers/{id}/number"):
            known = any(l["customer"]["CustomerId"] == str(ids[0]) for l in crm.data["leads"].values())
            if not known:
                return self.answer(404, {"error": "unknown customer"})
            crm.customer_numbers[str(ids[0])] = json.loads(self.body())["CustomerNumber"]
            return self.answer(200, {})
        if call == ("POST", "designs"):
            try:
                quote_id = crm.store_design(self.body())
            except zipfile.BadZipFile:
                quote_id = None
            return self.answer(200, {"QuoteId": quote_id}) if quote_id else self.answer(400, {"error": "bad design"})
        if call in (("GET", "designs/{id}"), ("GET", "quotes/{id}/attachment")):
            if ids[0] not in crm.quotes:
                return self.answer(404, {"error": "unknown quote"})
            if call[1] == "designs/{id}":
                with open(os.path.join(crm.store, f"{ids[0]}.zip"), "rb") as f:
                    return self.answer(200, f.read(), "application/zip")
            return self.answer(200, {"ContentAttachmentID": str(ids[0]), "AttachmentTypeID": "1",
                                     "Filename": f"{ids[0]}.zip", "FileGUID": str(uuid.uuid5(uuid.NAMESPACE_OID, str(ids[0]))),
                                     "DisplayName": f"Design of quote {ids[0]}"})
        if call == ("GET", "cloudcredentials"):
            creds = crm.cloud_credentials
            return self.answer(200, creds) if creds else self.answer(404, {"error": "no credentials"})
        if call == ("POST", "cloudcredentials"):
            creds = json.loads(self.body())
            crm.cloud_credentials = {k: creds[k] for k in ("CloudAccountEmail", "CloudAccountPassword")}
            return self.answer(200, {})
        return self.answer(404, {"error": "not found"})

    def do_GET(self):
        self.route("GET")

    def do_POST(self):
        self.route("POST")


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    parser = argparse.ArgumentParser(description="Elvafen CRM stand-in")
    parser.add_argument("--host", default="127.0.0.1")
    parser.add_argument("--port", type=int, default=0)
    parser.add_argument("--token", required=True)
    parser.add_argument("--data", default=os.path.join(here, "crm-data.json"))
    parser.add_argument("--store", default=None, help="folder for design zips (a new temporary one by default)")
    parser.add_argument("--cert", help="certificate file: serve HTTPS")
    parser.add_argument("--key", help="key file of --cert")
    args = parser.parse_args()

    store = args.store or tempfile.mkdtemp(prefix="crm-store-")
    os.makedirs(store, exist_ok=True)
    with open(args.data) as f:
        Handler.crm = Crm(json.load(f), store)
    Handler.token = args.token
    server = ThreadingHTTPServer((args.host, args.port), Handler)
    scheme = "http"
    if args.cert:
        context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        context.load_cert_chain(args.cert, args.key)
        server.socket = context.wrap_socket(server.socket, server_side=True)
        scheme = "https"
    print(f"listening on {scheme}://{args.host}:{server.server_address[1]}", flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
