-- XMPP server for runs and tests of the back end's external chat account (prosody from Debian):
-- plain logins without TLS on its own port, data kept beside this file, and mod_groups so the
-- accounts of groups.txt have each other in their rosters.
-- Start: prosody --config xmpp/prosody.cfg.lua
-- Accounts: prosodyctl --config xmpp/prosody.cfg.lua register USER localhost PASSWORD
run_as_root = true
pidfile = "prosody.pid"
certificates = "."
data_path = "xmpp-data"
c2s_ports = { 5299 }
s2s_ports = { }
log = { info = "*console" }
modules_enabled = { "roster", "saslauth", "disco", "presence", "groups" }
modules_disabled = { "tls", "s2s" }
c2s_require_encryption = false
allow_unencrypted_plain_auth = true
authentication = "internal_plain"
groups_file = "groups.txt"

VirtualHost "localhost"
