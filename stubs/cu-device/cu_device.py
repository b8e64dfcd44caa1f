#!/usr/bin/env python3
"""Stand-in for the CU device (print controller unit) the CU controller (Communicator1) drives.

Answers discovery on UDP (REQ:search#), serves the same session over TCP (login with the
password first) and over a serial line: a pty linked as <comdir>/COM1, which the
kernel32 stand-in (stubs/win32) opens for CreateFileA("COMn"). Messages are text ended by '#',
fields split by ';', every reply closed by "RES:<n>#" (10 login accepted, 11 refused, 0 done).
Keeps print files, their objects and the system parameters in memory, so an edit reads back
changed; while printing (CMD:R) the print count grows once per --interval seconds.
"""
import argparse, os, socket, threading, time, tty

p = argparse.ArgumentParser()
p.add_argument("--port", type=int, default=1500)
p.add_argument("--password", default="cu")
p.add_argument("--name", default="CU-Demo")
p.add_argument("--comdir", default=os.environ.get("WIN32_COMDIR", "/tmp/win32-com"))
p.add_argument("--interval", type=float, default=1.0)
args = p.parse_args()

lock = threading.Condition()


def new_objects():
    # (type, nr) -> [name, fields]; types: 0 text, 1 counter, 2 time, 3 date, 4 barcode, 5 logo
    return {
        (0, 1): ["Text 1", {"Active": "1", "Barcode": "0", "Text": "Hello"}],
        (1, 1): ["Counter 1", {"Active": "1", "Count": "1", "Max": "9999", "Min": "1", "Decimals": "4",
                               "Repeat": "1", "Direction": "1", "Leadin": "0"}],
        (2, 1): ["Time 1", {"Active": "1", "Barcode": "0", "Format": "HH:MM", "Offset": "0"}],
        (3, 1): ["Date 1", {"Active": "1", "Barcode": "0", "Format": "DD/MM/YY", "Offset": "0", "HourOffset": "0"}],
        (4, 1): ["Barcode 1", {"Active": "1", "ObjType": "0", "ObjNr": "2", "Symbology": "1"}],
        (0, 2): ["Barcode text", {"Active": "1", "Barcode": "1", "Text": "12345678"}],
        (5, 1): ["Logo 1", {"Active": "1"}],
    }


state = {"files": {"DEMO": new_objects(), "LABEL": new_objects()}, "fonts": {}, "selected": "DEMO",
         "active": False, "count": 0,
         "parms": {"StartDelay": "1250", "Edge": "1", "Direction": "1", "Endless": "0", "FireMode": "0",
                   "Position": "12345", "Velocity": "500"}}


def printer():
    while True:
        time.sleep(args.interval)
        with lock:
            if state["active"]:
                state["count"] += 1
                lock.notify_all()


def pairs(fields):
    return dict(zip(fields[0::2], fields[1::2]))


def handle(msg, session):
    """One message (without '#') -> reply text."""
    cmd, _, rest = msg.partition(";")
    f = rest.split(";") if rest else []
    if cmd.startswith("LOG:"):
        session["login"] = cmd[4:] == args.password
        return "RES:10#" if session["login"] else "RES:11#"
    if cmd == "CMD:D":
        session["login"] = False
        return "RES:0#"
    if not session["login"]:
        return "RES:12#"
    with lock:
        objs = state["files"][state["selected"]]
        if cmd == "CMD:R":
            state["active"] = True
        elif cmd == "CMD:S":
            state["active"] = False
        elif cmd == "CMD:U":
            return "U;%d;%d;RES:0#" % (state["active"], state["count"])
        elif cmd == "CMD:F":
            if not f or f[0] not in state["files"]:
                return "RES:2#"
            state["selected"] = f[0]
        elif cmd == "PAR:dir":
            return "PAR;dir;/prn;RES:0#"
        elif cmd == "REQ:wait next":
            start = state["count"]
            lock.wait_for(lambda: state["count"] != start, timeout=5)
            return "RES:0#" if state["count"] != start else "RES:1#"
        elif cmd == "REQ:ver":
            return "%s;R2.10;uP 1.07;FPGA 3.02;ENET 1.40;RES:0#" % args.name
        elif cmd == "REQ:status":
            t = time.localtime()
            return "%s;%d;%d;%d;%d;%d;%d;%d;RES:0#" % (state["selected"], state["active"], state["count"],
                                                        t.tm_hour, t.tm_min, t.tm_mday, t.tm_mon, t.tm_year)
        elif cmd == "REQ:dir":
            return "".join("FD;%s;" % n for n in sorted(state["files"])) + "RES:0#"
        elif cmd == "REQ:objects":
            return "".join("OL;%d;%d;%s;" % (k[0], k[1], v[0]) for k, v in sorted(objs.items())) + "RES:0#"
        elif cmd == "REQ:object":
            o = objs.get((int(f[0]), int(f[1])))
            if o is None:
                return "RES:3#"
            return "".join("OD;%s;%s#" % kv for kv in o[1].items()) + "RES:0#"
        elif cmd == "REQ:parms":
            return "".join("PD;%s;%s#" % kv for kv in state["parms"].items()) + "RES:0#"
        elif cmd == "SET:object":
            o = objs.get((int(f[0]), int(f[1])))
            if o is None:
                return "RES:3#"
            o[1].update({k: v for k, v in pairs(f[2:]).items() if k in o[1]})
        elif cmd == "SET:parms":
            state["parms"].update({k: v for k, v in pairs(f).items() if k in state["parms"]})
        else:
            return "RES:1#"
    return "RES:0#"


def store(name, data):
    stem, ext = os.path.splitext(name)
    with lock:
        if ext.lower() == ".fnt":
            state["fonts"][stem.upper()] = data
        else:
            state["files"][stem.upper()] = new_objects()


def serve(read, write, login):
    """Reads messages from read() and answers through write(); FIL:<name>;<length># carries bytes."""
    session, buf = {"login": login}, b""
    while True:
        while b"#" not in buf:
            chunk = read()
            if not chunk:
                return
            buf += chunk
        head, _, buf = buf.partition(b"#")
        msg = head.decode("utf-8", "replace")
        if msg.startswith("FIL:"):
            name, _, size = msg[4:].partition(";")
            while len(buf) < int(size):
                chunk = read()
                if not chunk:
                    return
                buf += chunk
            if session["login"]:
                store(name, buf[:int(size)])
            buf = buf[int(size):]
            reply = "RES:0#" if session["login"] else "RES:12#"
        else:
            reply = handle(msg, session)
        write(reply.encode("utf-8"))
        if msg == "CMD:D" and not login:
            return


def tcp_server(srv):
    while True:
        c, _ = srv.accept()

        def run(c=c):
            with c:
                serve(lambda: c.recv(4096), c.sendall, False)
        threading.Thread(target=run, daemon=True).start()


def udp_server(u):
    while True:
        data, addr = u.recvfrom(512)
        if data.startswith(b"REQ:search"):
            u.sendto(("CU;%s#" % args.name).encode(), addr)


def serial_line(master):
    def write(b):
        os.write(master, b)
    while True:   # no login on the serial line
        serve(lambda: os.read(master, 4096), write, True)


srv = socket.socket()
srv.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
srv.bind(("127.0.0.1", args.port))
srv.listen(4)
udp = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
udp.bind(("127.0.0.1", args.port))
master, slave = os.openpty()
tty.setraw(slave)
os.makedirs(args.comdir, exist_ok=True)
link = os.path.join(args.comdir, "COM1")
if os.path.lexists(link):
    os.remove(link)
os.symlink(os.ttyname(slave), link)
for t, a in ((printer, ()), (tcp_server, (srv,)), (udp_server, (udp,)), (serial_line, (master,))):
    threading.Thread(target=t, args=a, daemon=True).start()
print("CU stand-in: TCP and UDP 127.0.0.1:%d, serial %s" % (args.port, link), flush=True)
while True:
    time.sleep(3600)
