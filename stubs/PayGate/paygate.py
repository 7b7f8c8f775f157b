#!/usr/bin/env python3
"""PayGate: a stand-in for the bank's online payment gateway that the company's service order
(Company/Com_Service_Send.aspx, c_Company too) is posted to; Web.config's PayGateUrl names it.
It checks the order's v_md5info (MD5 of v_amount, v_moneytype, v_oid, v_mid, v_url and the
merchant's key, upper case), then hands the browser back to v_url (Com_Service_Receive.aspx) with
v_oid, v_pstatus, v_amount, v_moneytype and v_md5str (MD5 of v_oid, v_pstatus, v_amount,
v_moneytype and the key), as Receive checks. The key is the site's Paykey from the database
(bst_System_Parameter, the row whose Payid is v_mid). It never takes money: every order answers
unpaid (v_pstatus 30), but for a test's own call that adds ?paid=1 to its request (v_pstatus 20).
Usage: python3 paygate.py [PORT]  (listens on 127.0.0.1, 8093 by default; reads the database
from MARIADB_CS as scripts/services.sh exports it, through the mariadb client)."""
import hashlib, html, os, subprocess, sys, urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8093
CS = dict(p.split("=", 1) for p in os.environ.get("MARIADB_CS",
          "Server=127.0.0.1;Port=3307;Database=dranovio;User ID=dranovio;Password=dranovio").split(";") if "=" in p)


def md5(text):
    return hashlib.md5(text.encode("utf-8")).hexdigest().upper()


def merchant_key(mid):
    out = subprocess.run(["mariadb", "-h", CS["Server"], "-P", CS["Port"], "-u", CS["User ID"],
                          "-p" + CS["Password"], "-N", "-B", CS["Database"], "-e",
                          "Select Payid, Paykey From bst_System_Parameter"],
                         capture_output=True, text=True).stdout
    for line in out.splitlines():
        payid, _, key = line.partition("\t")
        if payid == mid:
            return key
    return None


class Gate(BaseHTTPRequestHandler):
    def answer(self, code, body):
        data = ("<html><head><meta charset=\"utf-8\"><title>PayGate</title></head><body>"
                + body + "</body></html>").encode()
        self.send_response(code)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        query = urllib.parse.parse_qs(urllib.parse.urlsplit(self.path).query)
        length = int(self.headers.get("Content-Length") or 0)
        form = {k: v[0] for k, v in urllib.parse.parse_qs(self.rfile.read(length).decode("utf-8", "replace"),
                                                           keep_blank_values=True).items()}
        f = lambda name: form.get(name, "")
        key = merchant_key(f("v_mid"))
        if key is None or not f("v_url") or \
                md5(f("v_amount") + f("v_moneytype") + f("v_oid") + f("v_mid") + f("v_url") + key) != f("v_md5info"):
            return self.answer(400, "<p>Order refused: unknown merchant or bad signature.</p>")
        paid = query.get("paid") == ["1"]
        status = "20" if paid else "30"
        back = {"v_oid": f("v_oid"), "v_pstatus": status, "v_pstring": "paid" if paid else "unpaid",
                "v_pmode": "PayGate", "v_amount": f("v_amount"), "v_moneytype": f("v_moneytype"),
                "remark1": f("remark1"), "remark2": f("remark2"),
                "v_md5str": md5(f("v_oid") + status + f("v_amount") + f("v_moneytype") + key)}
        fields = "".join('<input type="hidden" name="%s" value="%s">' % (k, html.escape(v)) for k, v in back.items())
        self.answer(200, '<p>Order %s: %s</p><form id="back" method="post" action="%s">%s'
                    '<input type="submit" value="Back to the shop"></form>'
                    '<script>document.getElementById("back").submit();</script>'
                    % (html.escape(f("v_oid")), "paid" if paid else "not paid", html.escape(f("v_url")), fields))


ThreadingHTTPServer(("127.0.0.1", PORT), Gate).serve_forever()
