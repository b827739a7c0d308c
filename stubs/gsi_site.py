#!/usr/bin/env python3
"""Stand-in for the two outside sites that the program reads, which no run or test here can reach:
the GSI basic-map download site (sign-in and file lists under /download/) and the MLIT land-use
data site (archives served as files from stubs/site/).

    python3 stubs/gsi_site.py PORT USER_ID PASSWORD

It listens on 127.0.0.1:PORT. Sessions are kept by cookie; login.php checks the account given here.
list.php answers from catalogue.txt. A request sent through a proxy (an absolute address in its
request line) is served the same.
"""
import http.cookies
import http.server
import os
import secrets
import sys
import urllib.parse

HERE = os.path.dirname(os.path.abspath(__file__))
SITE = os.path.join(HERE, "site")
# t1..t10 of the layer tab, in order, and the elevation flags of the DEM tab.
LAYER_CODES = ["01", "02", "05", "06", "08", "09", "10", "11", "12", "13"]
DEM_CODES = {"mesh5_A": "DEM5A", "mesh5_B": "DEM5B", "mesh10_B": "DEM10B"}
PAGE = "<html><body>{}</body></html>"

with open(os.path.join(HERE, "catalogue.txt"), encoding="utf-8") as f:
    CATALOGUE = [line.split() for line in f if line.strip() and not line.startswith("#")]
sessions = {}


class Handler(http.server.BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def session(self):
        cookie = http.cookies.SimpleCookie(self.headers.get("Cookie", ""))
        sid = cookie["SID"].value if "SID" in cookie else ""
        if sid not in sessions:
            sid = secrets.token_hex(8)
            sessions[sid] = {}
        return sid, sessions[sid]

    def answer(self, sid, body, status=200, ctype="text/html; charset=utf-8"):
        data = body.encode("utf-8") if isinstance(body, str) else body
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        if sid:
            self.send_header("Set-Cookie", "SID=" + sid + "; path=/")
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        if url.path in ("/download/menu.php", "/download/enquete.php"):
            sid, _ = self.session()
            self.answer(sid, PAGE.format(url.path))
        elif url.path == "/download/LogOut.php":
            sid, _ = self.session()
            sessions.pop(sid, None)
            self.answer("", PAGE.format("logged out"))
        else:
            path = os.path.normpath(os.path.join(SITE, url.path.lstrip("/")))
            if not path.startswith(SITE + os.sep) or not os.path.isfile(path):
                self.send_error(404)
                return
            with open(path, "rb") as f:
                self.answer("", f.read(), ctype="application/zip")

    def do_POST(self):
        url = urllib.parse.urlsplit(self.path)
        length = int(self.headers.get("Content-Length", 0))
        form = urllib.parse.parse_qs(self.rfile.read(length).decode("utf-8"), keep_blank_values=True)
        value = lambda name: form.get(name, [""])[0]
        sid, s = self.session()
        body = PAGE.format(url.path)
        if url.path == "/download/login.php":
            s.clear()
            if value("user_id") == ACCOUNT[0] and value("user_pw") == ACCOUNT[1]:
                s["postKey"] = secrets.token_hex(16)
                body = PAGE.format('<form><input type="hidden" name="postKey" value="{}"></form>'.format(s["postKey"]))
            else:
                body = PAGE.format("ユーザーIDまたはパスワードが違います。")
        elif url.path == "/download/enqresult.php":
            s["accepted"] = "postKey" in s and value("postKey") == s["postKey"]
        elif url.path == "/download/mapGis.php":
            s["tab"] = 1 if urllib.parse.parse_qs(url.query).get("tab") == ["dem"] else 0
        elif url.path == "/download/list.php":
            body = PAGE.format("<table>{}</table>".format(self.file_rows(s, value)))
        else:
            self.send_error(404)
            return
        self.answer(sid, body)

    def file_rows(self, s, value):
        if not s.get("accepted"):
            return ""
        if s.get("tab") == 1:
            mesh, codes = value("mesh2DEM"), {c for flag, c in DEM_CODES.items() if value(flag) == "1"}
        else:
            mesh, codes = value("mesh2"), {c for i, c in enumerate(LAYER_CODES) if value("t%d" % (i + 1)) == "1"}
        rows = []
        for name, size in CATALOGUE:
            parts = name.split("-")
            if parts[2] == mesh and parts[3] in codes:
                # Elevation checkbox ids look like chkMesh10B1, as in the sample row quoted by DecodeDemPath.
                prefix = "Mesh" + parts[3][3:] if s.get("tab") == 1 else ""
                rows.append('<tr><td><input type="checkbox" name="del" value="{0}" id="chk{1}{2}"></td>'
                            '<td>{0}</td><td align="right">{3}</td></tr>'.format(name, prefix, len(rows) + 1, size))
        return "".join(rows)


if __name__ == "__main__":
    ACCOUNT = (sys.argv[2], sys.argv[3])
    server = http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    print("listening on 127.0.0.1:" + sys.argv[1], flush=True)
    server.serve_forever()
