# Stand-in for the mail server the desktop service site sends through: a minimal SMTP receiver on 127.0.0.1 that saves each mail as a .eml file.
# Usage: python3 smtp_receiver.py <port> <folder>
import os, socketserver, sys, time

port, folder = int(sys.argv[1]), sys.argv[2]
os.makedirs(folder, exist_ok=True)


class Session(socketserver.StreamRequestHandler):
    def reply(self, text):
        self.wfile.write((text + "\r\n").encode())

    def handle(self):
        self.reply("220 127.0.0.1 SMTP ready")
        while True:
            line = self.rfile.readline()
            verb = line[:4].upper()
            if not line or verb == b"QUIT":
                return self.reply("221 Bye")
            if verb != b"DATA":
                self.reply("250 OK")
                continue
            self.reply("354 End data with <CR><LF>.<CR><LF>")
            lines = []
            for data in iter(self.rfile.readline, b""):
                if data.rstrip(b"\r\n") == b".":
                    break
                lines.append(data[1:] if data.startswith(b".") else data)
            name = os.path.join(folder, "%d.eml" % time.time_ns())
            with open(name + ".part", "wb") as f:
                f.writelines(lines)
            os.replace(name + ".part", name)
            self.reply("250 OK queued")


socketserver.ThreadingTCPServer.allow_reuse_address = True
print("SMTP receiver at 127.0.0.1:%d, mails saved in %s" % (port, folder), flush=True)
socketserver.ThreadingTCPServer(("127.0.0.1", port), Session).serve_forever()
