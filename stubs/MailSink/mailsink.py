#!/usr/bin/env python3
"""Mail sink: a stand-in for the site's SMTP server. It accepts every message sent to it
(any AUTH is taken as good) and stores each one, as received, in a file of its own, headed by
the envelope and the decoded subject.
Usage: python3 mailsink.py FOLDER [PORT]  (listens on 127.0.0.1, port 25 by default: Mono's
System.Web.Mail, which the site uses, always sends to port 25)."""
import email, email.header, os, socketserver, sys, time

FOLDER = sys.argv[1]
PORT = int(sys.argv[2]) if len(sys.argv) > 2 else 25
count = 0


class Session(socketserver.StreamRequestHandler):
    def say(self, line):
        self.wfile.write((line + "\r\n").encode())

    def handle(self):
        global count
        self.say("220 mailsink ready")
        rcpts, sender = [], ""
        while True:
            line = self.rfile.readline()
            if not line:
                return
            cmd = line.decode("utf-8", "replace").strip()
            verb = cmd[:4].upper()
            if verb == "EHLO":
                self.say("250-mailsink")
                self.say("250-AUTH PLAIN LOGIN")
                self.say("250 8BITMIME")
            elif verb == "AUTH":
                args = cmd.split()[1:]
                if args and args[0].upper() == "LOGIN":
                    prompts = ["VXNlcm5hbWU6", "UGFzc3dvcmQ6"][len(args) - 1:]
                else:
                    prompts = [""] if len(args) == 1 else []
                for prompt in prompts:
                    self.say("334 " + prompt)
                    self.rfile.readline()
                self.say("235 accepted")
            elif verb == "MAIL":
                sender, rcpts = cmd[10:].strip(), []
                self.say("250 ok")
            elif verb == "RCPT":
                rcpts.append(cmd[8:].strip())
                self.say("250 ok")
            elif verb == "DATA":
                self.say("354 end with .")
                data = []
                while True:
                    part = self.rfile.readline()
                    if not part or part.rstrip(b"\r\n") == b".":
                        break
                    data.append(part[1:] if part.startswith(b"..") else part)
                count += 1
                name = os.path.join(FOLDER, "%d-%04d.eml" % (time.time(), count))
                subject = email.message_from_bytes(b"".join(data)).get("Subject", "")
                subject = str(email.header.make_header(email.header.decode_header(subject)))
                with open(name, "wb") as f:
                    f.write(("X-Envelope-From: %s\r\nX-Envelope-To: %s\r\nX-Subject-Decoded: %s\r\n"
                             % (sender, ", ".join(rcpts), subject)).encode())
                    f.writelines(data)
                self.say("250 stored")
            elif verb == "QUIT":
                self.say("221 bye")
                return
            else:  # HELO, RSET, NOOP, anything else
                self.say("250 ok")


os.makedirs(FOLDER, exist_ok=True)
socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer(("127.0.0.1", PORT), Session).serve_forever()
