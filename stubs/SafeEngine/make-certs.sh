#!/usr/bin/env bash
# Stand-in for the CA that issues the taxpayers' and the tax authority's certificates: makes the
# test certificates that stubs/SafeEngine works with (run once; its output is kept in certs/).
#   certs/UserKey.key, UserCert.der  a taxpayer's key (PEM, password 88888888) and certificate
#                                    (NSRSBH 320100000000001 in OID 1.2.156.10260.4.1.5)
#   certs/ServerKey.key, SWJGCert.der  the tax authority's key (no password) and certificate
set -euo pipefail
cd "$(dirname "$0")/certs"
tmp=$(mktemp -d); trap 'rm -rf "$tmp"' EXIT
openssl genpkey -algorithm RSA -pkeyopt rsa_keygen_bits:1024 -out "$tmp/root.key"
openssl req -x509 -new -utf8 -key "$tmp/root.key" -days 7300 -set_serial 1 -out "$tmp/root.pem" \
  -subj "/C=CN/ST=江苏/L=南京/O=测试CA中心/OU=证书部/CN=测试根证书/emailAddress=ca@example.com"
issue() { # name key-out cert-out serial subject ext-lines key-pass
  openssl genpkey -algorithm RSA -pkeyopt rsa_keygen_bits:1024 -out "$tmp/$1.key"
  if [ -n "$7" ]; then openssl pkcs8 -topk8 -v2 aes-128-cbc -in "$tmp/$1.key" -passout "pass:$7" -out "$2"
  else cp "$tmp/$1.key" "$2"; fi
  openssl req -new -utf8 -key "$tmp/$1.key" -subj "$5" -out "$tmp/$1.csr"
  printf '%b' "$6" > "$tmp/$1.ext"
  openssl x509 -req -in "$tmp/$1.csr" -CA "$tmp/root.pem" -CAkey "$tmp/root.key" -set_serial "$4" \
    -days 3650 -sha256 -extfile "$tmp/$1.ext" -outform DER -out "$3"
}
issue user UserKey.key UserCert.der 0x01A2B3C4 \
  "/C=CN/ST=江苏/L=南京/O=南京测试贸易有限公司/OU=财务部/CN=南京测试贸易有限公司/emailAddress=cw@example.com" \
  "1.2.156.10260.4.1.4=ASN1:UTF8String:JJ-3201-0000-0001\n1.2.156.10260.4.1.5=ASN1:UTF8String:320100000000001\n" 88888888
issue server ServerKey.key SWJGCert.der 0x0B0C0D0E \
  "/C=CN/ST=江苏/L=南京/O=国家税务总局南京市税务局/OU=认证中心/CN=增值税发票认证服务/emailAddress=rz@example.com" \
  "1.2.156.10260.4.1.4=ASN1:UTF8String:JJ-3201-9999-0001\n" ""
