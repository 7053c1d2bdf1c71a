# Stand-in SMTP server for GARSAVAN's tests and tries (not a real mail server).
# Usage: /usr/bin/python3 stubs/smtpd.py PORT USER PASSWORD OUTDIR
# Listens on 127.0.0.1:PORT, offers STARTTLS with stubs/cert/, accepts AUTH
# LOGIN/PLAIN for USER/PASSWORD only, and stores each message as OUTDIR/N.eml
# with an X-Envelope-To line per envelope recipient.
import os, ssl, sys, time
from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult

port, user, password, outdir = int(sys.argv[1]), sys.argv[2], sys.argv[3], sys.argv[4]
certdir = os.path.join(os.path.dirname(os.path.abspath(__file__)), "cert")
context = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
# Mono's client offers only older signature algorithms, which OpenSSL refuses by default.
context.set_ciphers("DEFAULT:@SECLEVEL=0")
context.load_cert_chain(os.path.join(certdir, "cert.pem"), os.path.join(certdir, "key.pem"))
os.makedirs(outdir, exist_ok=True)


def authenticate(server, session, envelope, mechanism, auth_data):
    ok = auth_data.login.decode() == user and auth_data.password.decode() == password
    print("AUTH", mechanism, auth_data.login.decode(), "accepted" if ok else "refused", flush=True)
    return AuthResult(success=ok, handled=False, auth_data=auth_data)


class Store:
    async def handle_DATA(self, server, session, envelope):
        name = os.path.join(outdir, "%d.eml" % len(os.listdir(outdir)))
        with open(name, "wb") as f:
            for rcpt in envelope.rcpt_tos:
                f.write(("X-Envelope-To: %s\r\n" % rcpt).encode())
            f.write(envelope.original_content)
        print("STORED", name, "tls" if session.ssl else "plain", flush=True)
        return "250 OK"


controller = Controller(Store(), hostname="127.0.0.1", port=port, tls_context=context,
                        require_starttls=True, authenticator=authenticate, auth_require_tls=True)
controller.start()
print("LISTENING", port, flush=True)
while True:
    time.sleep(3600)
