"""Stand-in for the game player mobiplayer.exe: the protocol side, run by the native
mobiplayer.exe (mobiplayer.c). Listens on TCP 127.0.0.1:45000 and answers the launcher's
commands (JSON objects {"Cmd": ..., "Params": {...}} ended by CR LF) with
{"State": ..., "Reason": ..., "Description": ...} lines, as the launcher's ElranexPlayerClient
expects. Its own setting (env MOBIPLAYER_MODE, else the file mobiplayer.mode next to it)
makes it fail in the ways the real player can; see README.md, "Game launcher"."""
import hashlib
import json
import os
import socket
import sys
import time

HERE = os.path.dirname(os.path.abspath(__file__))
PORT = 45000
MODES = ("ok", "start-hyperv", "start-powersaver", "start-unknown", "app-backend", "app-fail",
         "close-while-running", "login-closed")


def setting():
    mode = os.environ.get("MOBIPLAYER_MODE")
    if not mode and os.path.exists(os.path.join(HERE, "mobiplayer.mode")):
        with open(os.path.join(HERE, "mobiplayer.mode")) as f:
            mode = (f.read().split() or [""])[0]
    mode = mode or "ok"
    if mode not in MODES:
        sys.exit("mobiplayer: unknown mode %r (one of %s)" % (mode, ", ".join(MODES)))
    return mode


LOG = os.environ.get("MOBIPLAYER_LOG") or os.path.join(HERE, "mobiplayer.log")


def log(kind, text):
    line = "%s %s %s" % (time.strftime("%H:%M:%S"), kind, text)
    print(line, flush=True)
    with open(LOG, "a") as f:
        f.write(line + "\n")


def md5(path):
    with open(path, "rb") as f:
        return hashlib.md5(f.read()).hexdigest()


class Player:
    def __init__(self, mode, conn):
        self.mode, self.conn = mode, conn
        self.workspace = None
        self.app_running = False

    def send(self, *responses):
        # All answers to one command go out in one write, so the launcher reads them together.
        data = ""
        for state, reason, description in responses:
            msg = {"State": state, "Description": description}
            if reason:
                msg["Reason"] = reason
            data += json.dumps(msg) + "\r\n"
            log("send", json.dumps(msg))
        self.conn.sendall(data.encode("utf-8"))

    def start_player(self, p):
        failures = {"start-hyperv": ("HyperVEnabled", "Hyper-V is enabled on this computer."),
                    "start-powersaver": ("PowerSaverEnabled", "The power saving mode is on."),
                    "start-unknown": ("UnknownError", "The player could not start.")}
        if self.mode in failures:
            self.send(("StartPlayerFailed",) + failures[self.mode])
            return
        self.workspace = p.get("Workspace") or ""
        if not os.path.isdir(self.workspace):
            os.makedirs(self.workspace, exist_ok=True)
        # What this player has installed (package -> APK md5) is kept in its workspace.
        self.installed_file = os.path.join(self.workspace, "player-installed.json")
        self.send(("PlayerStarted", None, "Player started, workspace " + self.workspace))

    def start_app(self, p):
        if self.workspace is None:
            self.send(("StartApplicationFailed", "UnknownError", "The player is not started."))
            return
        package = p.get("PackageName") or ""
        folder = os.path.join(self.workspace, package)
        apk = os.path.join(folder, p.get("ApkFilename") or "")
        files = [apk] + [os.path.join(folder, n) for n in
                         (p.get("ObbFilenames") or []) + (p.get("SplitFilenames") or [])]
        missing = [f for f in files if not os.path.isfile(f)]
        if not p.get("ApkFilename") or missing:
            self.send(("StartApplicationFailed", "UnknownError",
                       "File to install not found: " + (", ".join(missing) or "no APK named")))
            return
        installed = {}
        if os.path.exists(self.installed_file):
            with open(self.installed_file) as f:
                installed = json.load(f)
        out = []
        digest = md5(apk)
        if installed.get(package) != digest or p.get("ForceInstallApk"):
            out.append(("ApplicationReinstalled" if package in installed else "ApplicationInstalled",
                        None, "Installed %s from %s (%d files)" % (package, apk, len(files))))
            installed[package] = digest
            with open(self.installed_file, "w") as f:
                json.dump(installed, f)
        if self.mode == "app-backend":
            out.append(("StartApplicationFailed", "BackendTemporaryProblem",
                        "The game server has a temporary problem, please try later."))
        elif self.mode == "app-fail":
            out.append(("StartApplicationFailed", "UnknownError", "The application could not start."))
        elif self.mode == "login-closed":
            out.append(("LoginWindowShown", None, "Google login window shown"))
        else:
            out.append(("ApplicationStarted", None, "Started " + package))
            self.app_running = True
        self.send(*out)
        if self.mode == "login-closed":
            time.sleep(1)
            self.send(("LoginWindowClosedByUser", None, "The user closed the login window"))
        if self.mode == "close-while-running" and self.app_running:
            time.sleep(1)
            log("exit", "closing while the app runs (mode close-while-running)")
            os._exit(3)

    def handle(self, cmd):
        name, p = cmd.get("Cmd"), cmd.get("Params") or {}
        if name in ("StartPlayer", 0):
            self.start_player(p)
        elif name in ("StartApplication", 2, "StartApplicationByPackageName", 3):
            self.start_app(p)
        elif name in ("ShowPlayerWindow", 4):
            if self.app_running:
                self.send(("PlayerWindowShown", None, "Player window shown"))
            else:
                self.send(("ShowPlayerWindowFailed", None, "No application is running."))
        elif name in ("StartPlayStore", 5):
            if self.workspace is None:
                self.send(("PlayStoreFailed", "UnknownError", "The player is not started."))
            else:
                self.send(("PlayStoreStarted", None, "Play Store started"))
        elif name in ("NotifyDownloadProgress", 6, "NotifyDownloadStatus", 7):
            pass
        elif name in ("StopPlayer", 1):
            self.send(("PlayerStopped", None, "Player stopped"))
            return False
        else:
            self.send(("JsonFormatError", None, "Unknown command %r" % (name,)))
        return True


def main():
    mode = setting()
    log("start", "mode=%s args=%s" % (mode, " ".join(sys.argv[1:])))
    srv = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    srv.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    srv.bind(("127.0.0.1", PORT))
    srv.listen(1)
    srv.settimeout(300)
    try:
        conn, _ = srv.accept()
    except socket.timeout:
        log("exit", "no launcher connected")
        return 1
    player, buf, going = Player(mode, conn), b"", True
    while going:
        data = conn.recv(65536)
        if not data:
            log("exit", "the launcher disconnected")
            break
        buf += data
        while going and b"\r\n" in buf:
            line, buf = buf.split(b"\r\n", 1)
            log("recv", line.decode("utf-8", "replace"))
            try:
                cmd = json.loads(line)
            except ValueError:
                player.send(("JsonFormatError", None, "Not JSON: %r" % line[:80]))
                continue
            going = player.handle(cmd)
    conn.close()
    return 0


if __name__ == "__main__":
    sys.exit(main())
