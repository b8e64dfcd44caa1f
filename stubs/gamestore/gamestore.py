"""Stand-in for the launcher's servers: the game store (app JSON documents, also
/api30/getAppJson/en/<appId>.json under GameStoreUrl), the file host (APK, obb, split files,
icon, splash image, intro video), the statistics server (POST <StatisticsUrl>/<kind>) and the
ping servers (GET /ping). One HTTP server on 127.0.0.1.

  python3 gamestore.py PORT FOLDER [--demo] [--slow]

Files are served from FOLDER (GET and HEAD, query strings ignored). Statistics posts are
printed and appended as "<kind> <body>" lines to FOLDER/statistics.log, which
GET /statistics/received returns. --demo first writes an example app into FOLDER (binary files
generated here, JSON documents naming this port); --slow sends files in 64 KiB steps with a
pause, so download progress can be watched."""
import argparse
import hashlib
import json
import os
import struct
import sys
import time
import zipfile
import zlib
from functools import partial
from http.server import SimpleHTTPRequestHandler, ThreadingHTTPServer


class Handler(SimpleHTTPRequestHandler):
    slow = False

    def route(self):
        return self.path.split("?", 1)[0]

    def answer(self, code, body, ctype="text/plain"):
        data = body.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(data)

    def do_GET(self):
        if self.route() == "/ping":
            self.answer(200, "pong")
        elif self.route() == "/statistics/received":
            path = os.path.join(self.directory, "statistics.log")
            self.answer(200, open(path).read() if os.path.exists(path) else "")
        else:
            super().do_GET()

    def do_HEAD(self):
        if self.route() == "/ping":
            self.answer(200, "pong")
        else:
            super().do_HEAD()

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        parts = self.route().strip("/").split("/")
        if len(parts) != 2 or parts[0] != "statistics":
            self.answer(404, "no such endpoint")
            return
        kind = parts[1]
        if kind == "file":
            text = "%s (%d bytes)" % (self.path.partition("?")[2], len(body))
        else:
            text = body.decode("utf-8", "replace").replace("\n", " ")
        line = "%s %s" % (kind, text)
        print("statistics:", line, flush=True)
        with open(os.path.join(self.directory, "statistics.log"), "a") as f:
            f.write(line + "\n")
        self.answer(200, "{}", "application/json")

    def copyfile(self, source, outputfile):
        while True:
            chunk = source.read(65536)
            if not chunk:
                break
            outputfile.write(chunk)
            if self.slow:
                time.sleep(0.1)

    def log_message(self, fmt, *args):
        print("%s %s" % (time.strftime("%H:%M:%S"), fmt % args), flush=True)


def png(path, w, h, rgb):
    """Writes a w x h RGB PNG whose pixel (x, y) is rgb(x, y)."""
    rows = b"".join(b"\0" + bytes(c for x in range(w) for c in rgb(x, y)) for y in range(h))

    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    with open(path, "wb") as f:
        f.write(b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 2, 0, 0, 0))
                + chunk(b"IDAT", zlib.compress(rows)) + chunk(b"IEND", b""))


def apk(path, package, size):
    with zipfile.ZipFile(path, "w", zipfile.ZIP_STORED) as z:
        z.writestr("AndroidManifest.xml", '<manifest package="%s"/>' % package)
        z.writestr("classes.dex", os.urandom(size))


def demo(folder, port):
    """Example app com.example.demo (and a disabled one) for a launch through this server."""
    base = "http://127.0.0.1:%d" % port
    files = os.path.join(folder, "files")
    docs = os.path.join(folder, "api30", "getAppJson", "en")
    os.makedirs(files, exist_ok=True)
    os.makedirs(docs, exist_ok=True)
    pkg = "com.example.demo"
    made = {
        pkg + ".apk": lambda p: apk(p, pkg, 1500000),
        "config.arm64_v8a.apk": lambda p: apk(p, pkg, 200000),
        "main.1.%s.obb" % pkg: lambda p: open(p, "wb").write(os.urandom(600000)),
        "intro.mp4": lambda p: open(p, "wb").write(os.urandom(300000)),
        "icon.png": lambda p: png(p, 64, 64, lambda x, y: (40 + 3 * x, 90, 40 + 3 * y)),
        "splash.png": lambda p: png(p, 480, 270, lambda x, y: (x // 2, y // 2, 160)),
    }
    for name, make in made.items():
        if not os.path.exists(os.path.join(files, name)):
            make(os.path.join(files, name))
    with open(os.path.join(files, pkg + ".apk"), "rb") as f:
        md5 = hashlib.md5(f.read()).hexdigest()
    for app, inactive in ((pkg, False), ("com.example.disabled", True)):
        url = "%s/api30/getAppJson/en/%s.json" % (base, app)
        server = {"UrlJson": url, "ApkPackageName": app, "AppName": "Demo Game",
                  "SiteName": "Stand-in Store", "ReferrerUrl": base + "/",
                  "ApkUrl": "%s/files/%s.apk" % (base, pkg), "MD5Hash": md5,
                  "IconUrl": base + "/files/icon.png", "ApkImageUrl": base + "/files/splash.png",
                  "GameIntroVideoUrl": base + "/files/intro.mp4", "Orientation": "landscape",
                  "Inactive": inactive,
                  "AdditionalFiles": [{"Url": "%s/files/main.1.%s.obb" % (base, pkg),
                                       "Type": "main", "Version": 1}],
                  "SplitFiles": [{"Url": base + "/files/config.arm64_v8a.apk",
                                  "Name": "config.arm64_v8a.apk"}]}
        with open(os.path.join(docs, app + ".json"), "w") as f:
            json.dump(server, f, indent=1)
        local = "app.json" if not inactive else "disabled.json"
        with open(os.path.join(folder, local), "w") as f:
            json.dump({"UrlJson": url, "ApkPackageName": app, "AppName": "Demo Game"}, f, indent=1)


def main():
    ap = argparse.ArgumentParser(description=__doc__.split("\n\n")[0])
    ap.add_argument("port", type=int)
    ap.add_argument("folder")
    ap.add_argument("--demo", action="store_true", help="write the example app into FOLDER first")
    ap.add_argument("--slow", action="store_true", help="send files slowly")
    a = ap.parse_args()
    folder = os.path.abspath(a.folder)
    os.makedirs(folder, exist_ok=True)
    if a.demo:
        demo(folder, a.port)
        print("demo app: %s/app.json (disabled one: %s/disabled.json)" % (folder, folder))
    Handler.slow = a.slow
    server = ThreadingHTTPServer(("127.0.0.1", a.port), partial(Handler, directory=folder))
    print("serving %s on http://127.0.0.1:%d" % (folder, a.port), flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    return 0


if __name__ == "__main__":
    sys.exit(main())
