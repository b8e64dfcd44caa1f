#!/usr/bin/env python3
"""Stand-in for the SMS gateway's SOAP service (the SendMessage call of the M2M XML API).

Accepts a login with the MD5 hex of its password, or an access key sent as
"Authorization: Bearer <key>"; answers an increasing message id, and a SOAP fault on bad
credentials. It also takes requests sent to it as an HTTP proxy (absolute URI in the request
line), asking for Basic proxy credentials when --proxy-user is given.

  sms_gateway.py [--port 8085] [--account login:password] [--key KEY] [--proxy-user user:pass]
"""
import argparse, base64, hashlib, itertools, sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

p = argparse.ArgumentParser()
p.add_argument("--port", type=int, default=8085)
p.add_argument("--account", default="user:secret")
p.add_argument("--key", default="key-123")
p.add_argument("--proxy-user", default="")
opts = p.parse_args()
login, password = opts.account.split(":", 1)
md5_password = hashlib.md5(password.encode()).hexdigest()
ids = itertools.count(1000)

ENVELOPE = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope '
            'xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"><soap:Body>{}</soap:Body></soap:Envelope>')


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        proxied = self.path.startswith("http://")
        if proxied and opts.proxy_user:
            expected = "Basic " + base64.b64encode(opts.proxy_user.encode()).decode()
            if self.headers.get("Proxy-Authorization") != expected:
                self.send_response(407)
                self.send_header("Proxy-Authenticate", 'Basic realm="proxy"')
                self.send_header("Content-Length", "0")
                self.end_headers()
                return
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        call = next(e for e in ET.fromstring(body).iter() if e.tag.endswith("}SendMessage"))
        args = {e.tag.split("}")[-1]: e.text or "" for e in call}
        auth = self.headers.get("Authorization", "")
        if auth == "Bearer " + opts.key or (args.get("login") == login and args.get("password") == md5_password):
            msg_id = next(ids)
            ns = call.tag[1:].split("}")[0]
            answer = ENVELOPE.format(f'<SendMessageResponse xmlns="{ns}"><SendMessageResult>{msg_id}'
                                     '</SendMessageResult></SendMessageResponse>')
            status = 200
            print(f"sent {msg_id} to {args.get('msid')}: {args.get('message')!r} naming={args.get('naming')!r}"
                  f"{' via proxy' if proxied else ''}", flush=True)
        else:
            answer = ENVELOPE.format('<soap:Fault><faultcode>soap:Client</faultcode>'
                                     '<faultstring>Authentication failed</faultstring></soap:Fault>')
            status = 500
            print("refused: bad credentials", flush=True)
        data = answer.encode()
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", opts.port), Handler).serve_forever()
