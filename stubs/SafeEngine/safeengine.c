/* Stand-in for SafeEngine.dll, the CA key engine (Mono loads libSafeEngine.so for DllImport("SafeEngine.dll")):
 * the SEH_* entry points that 002 CA/CA.cs declares and the program calls, over OpenSSL's libcrypto.
 *
 * Keys and certificates (certs/, made by make-certs.sh): a private key is a PEM file (PKCS#8, encrypted
 * with the key password; a wrong password is refused with SE_ERROR_PRIVATE_KEY_PASSWORD), a certificate
 * an X.509 DER file. Device 2 (soft key) names the files by path; device 1 (USB key) is the folder
 * $SAFEENGINE_USB, or "usbkey" beside this library, holding UserKey.key and UserCert.der (no folder:
 * SE_ERROR_DEVICE_PORT, i.e. no key plugged in).
 *   sign       RSA PKCS#1 v1.5 over SHA-1 (128 bytes for the 1024-bit test keys)
 *   envelope   1, 2-byte length, the AES-128 key RSA-OAEP-encrypted to the certificate, 16-byte IV,
 *              AES-128-CBC of the data; opening it needs the session's private key
 *   PEM        base64 in lines of 64 characters
 *   details    items 1-20 of the certificate (version, serial, signature algorithm, issuer C/O/OU/ST/CN/L/
 *              email, not before/after as yyyyMMddHHmmss, subject C/O/OU/ST/CN/L/email, public key DER);
 *              extensions by OID (text of the string they hold)
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <openssl/evp.h>
#include <openssl/pem.h>
#include <openssl/rand.h>
#include <openssl/x509.h>
#include <openssl/x509v3.h>

#define SE_SUCCESS 0u
#define SE_ERROR_MEMORY 0x82040001u
#define SE_ERROR_PRIVATE_KEY_DEV 0x82040002u
#define SE_ERROR_PRIVATE_KEY_PASSWORD 0x82040003u
#define SE_ERROR_CERT_DEV 0x82040006u
#define SE_ERROR_NO_ENOUGH_BUFFER 0x82040009u
#define SE_ERROR_INITIAL_SESSION 0x8204000Au
#define SE_ERROR_CLEAR_SESSION 0x8204000Bu
#define SE_ERROR_SIGN 0x8204000Cu
#define SE_ERROR_VERIFY_SIGN 0x8204000Du
#define SE_ERROR_INVALID_CERT 0x8204000Fu
#define SE_ERROR_ENVELOPE 0x82040010u
#define SE_ERROR_CERT_EXPIRED 0x82040012u
#define SE_ERROR_GET_CERT_DETAIL 0x82040021u
#define SE_ERROR_PEM_ENCODE 0x82040024u
#define SE_ERROR_PEM_DECODE 0x82040025u
#define SE_ERROR_OID_NOT_FOUND 0x82040033u
#define SE_ERROR_PRIKEY_NOT_LOAD 0x82040036u
#define SE_ERROR_DEVICE_PORT 0x82040050u

#define DEV_USBKEY 1u
#define MAX_SESSIONS 1024

typedef struct { int used; EVP_PKEY *key; } session_t;
static session_t sessions[MAX_SESSIONS];

static session_t *get_session(uint32_t h)
{
    if (h == 0 || h > MAX_SESSIONS || !sessions[h - 1].used) return NULL;
    return &sessions[h - 1];
}

/* The USB key's folder: $SAFEENGINE_USB, else "usbkey" beside this library. */
static void usb_path(const char *file, char *out, size_t size)
{
    const char *env = getenv("SAFEENGINE_USB");
    if (env && *env) { snprintf(out, size, "%s/%s", env, file); return; }
    Dl_info info;
    char dir[1024] = ".";
    if (dladdr((void *)usb_path, &info) && info.dli_fname) {
        snprintf(dir, sizeof dir, "%s", info.dli_fname);
        char *slash = strrchr(dir, '/');
        if (slash) *slash = 0; else strcpy(dir, ".");
    }
    snprintf(out, size, "%s/usbkey/%s", dir, file);
}

static unsigned char *read_file(const char *path, long *len)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    *len = ftell(f);
    fseek(f, 0, SEEK_SET);
    unsigned char *buf = malloc(*len > 0 ? *len : 1);
    if (buf && fread(buf, 1, *len, f) != (size_t)*len) { free(buf); buf = NULL; }
    fclose(f);
    return buf;
}

static X509 *parse_cert(const unsigned char *der, long len)
{
    const unsigned char *p = der;
    return der && len > 0 ? d2i_X509(NULL, &p, len) : NULL;
}

static int password_cb(char *buf, int size, int rwflag, void *u)
{
    const char *pwd = u ? (const char *)u : "";
    int n = (int)strlen(pwd);
    if (n > size) n = size;
    memcpy(buf, pwd, n);
    return n;
}

uint32_t SEH_ShowVersion(uint32_t hSE, uint32_t *modualNo, uint32_t *version)
{
    if (modualNo) *modualNo = 1;
    if (version) *version = 0x03000001; /* reads the unique ID and NSRSBM by OID */
    return SE_SUCCESS;
}

uint32_t SEH_InitialSession(uint32_t *hSE, uint32_t device, const char *deviceName, const char *password,
                            uint32_t timeout, uint32_t device1, const char *deviceName1, const char *password1)
{
    char path[1200];
    EVP_PKEY *key = NULL;
    *hSE = 0;
    if (device == DEV_USBKEY) {
        usb_path("UserKey.key", path, sizeof path);
    } else {
        if (!deviceName || !*deviceName) path[0] = 0; /* a session for certificates only */
        else snprintf(path, sizeof path, "%s", deviceName);
    }
    if (path[0]) {
        FILE *f = fopen(path, "r");
        if (!f) return device == DEV_USBKEY ? SE_ERROR_DEVICE_PORT : SE_ERROR_PRIVATE_KEY_DEV;
        key = PEM_read_PrivateKey(f, NULL, password_cb, (void *)(password ? password : ""));
        fclose(f);
        if (!key) return SE_ERROR_PRIVATE_KEY_PASSWORD;
    }
    for (int i = 0; i < MAX_SESSIONS; i++) {
        if (!sessions[i].used) {
            sessions[i].used = 1;
            sessions[i].key = key;
            *hSE = (uint32_t)(i + 1);
            return SE_SUCCESS;
        }
    }
    EVP_PKEY_free(key);
    return SE_ERROR_INITIAL_SESSION;
}

uint32_t SEH_ClearSession(uint32_t hSE)
{
    session_t *s = get_session(hSE);
    if (!s) return SE_ERROR_CLEAR_SESSION;
    EVP_PKEY_free(s->key);
    s->key = NULL;
    s->used = 0;
    return SE_SUCCESS;
}

uint32_t SEH_GetSelfCertificate(uint32_t hSE, uint32_t devicetype, const char *deviceparameter, const char *password,
                                unsigned char *certificate, uint16_t *certificatelength)
{
    char path[1200];
    long len = 0;
    if (devicetype == DEV_USBKEY) usb_path("UserCert.der", path, sizeof path);
    else snprintf(path, sizeof path, "%s", deviceparameter ? deviceparameter : "");
    unsigned char *der = read_file(path, &len);
    if (!der) return devicetype == DEV_USBKEY ? SE_ERROR_DEVICE_PORT : SE_ERROR_CERT_DEV;
    X509 *x = parse_cert(der, len);
    if (!x) { free(der); return SE_ERROR_INVALID_CERT; }
    X509_free(x);
    if (len > 2400) { *certificatelength = (uint16_t)len; free(der); return SE_ERROR_NO_ENOUGH_BUFFER; }
    memcpy(certificate, der, len);
    *certificatelength = (uint16_t)len;
    free(der);
    return SE_SUCCESS;
}

uint32_t SEH_SignData(uint32_t hSE, const unsigned char *origindata, uint32_t length, uint16_t signmethod,
                      unsigned char *signeddata, uint32_t *signedlength)
{
    session_t *s = get_session(hSE);
    if (!s || !s->key) return SE_ERROR_PRIKEY_NOT_LOAD;
    size_t siglen = (size_t)EVP_PKEY_get_size(s->key);
    EVP_MD_CTX *ctx = EVP_MD_CTX_new();
    int ok = ctx && EVP_DigestSignInit(ctx, NULL, EVP_sha1(), NULL, s->key) == 1
             && EVP_DigestSign(ctx, signeddata, &siglen, origindata, length) == 1;
    EVP_MD_CTX_free(ctx);
    if (!ok) return SE_ERROR_SIGN;
    *signedlength = (uint32_t)siglen;
    return SE_SUCCESS;
}

/* A signature also comes PEM encoded (the "abstract" form): decoded here first. */
static unsigned char *unpem(const unsigned char *in, uint32_t inlen, int keysize, int *outlen)
{
    unsigned char *out = malloc(inlen + 1);
    if (inlen == (uint32_t)keysize) { memcpy(out, in, inlen); *outlen = (int)inlen; return out; }
    EVP_ENCODE_CTX *ctx = EVP_ENCODE_CTX_new();
    int n = 0, m = 0;
    EVP_DecodeInit(ctx);
    if (EVP_DecodeUpdate(ctx, out, &n, in, (int)inlen) < 0 || EVP_DecodeFinal(ctx, out + n, &m) != 1) n = -1, m = 0;
    EVP_ENCODE_CTX_free(ctx);
    *outlen = n + m;
    return out;
}

uint32_t SEH_VerifySignData(uint32_t hSE, const unsigned char *origindata, uint32_t originlength, uint16_t signmethod,
                            const unsigned char *signeddata, uint32_t signedlength, const unsigned char *ceritificate,
                            uint16_t certlength)
{
    X509 *x = parse_cert(ceritificate, certlength);
    if (!x) return SE_ERROR_INVALID_CERT;
    EVP_PKEY *pub = X509_get_pubkey(x);
    int siglen = 0;
    unsigned char *sig = unpem(signeddata, signedlength, pub ? EVP_PKEY_get_size(pub) : 0, &siglen);
    EVP_MD_CTX *ctx = EVP_MD_CTX_new();
    int ok = pub && siglen > 0 && ctx && EVP_DigestVerifyInit(ctx, NULL, EVP_sha1(), NULL, pub) == 1
             && EVP_DigestVerify(ctx, sig, siglen, origindata, originlength) == 1;
    EVP_MD_CTX_free(ctx);
    free(sig);
    EVP_PKEY_free(pub);
    X509_free(x);
    return ok ? SE_SUCCESS : SE_ERROR_VERIFY_SIGN;
}

static int aes(int enc, const unsigned char *key, const unsigned char *iv, const unsigned char *in, int inlen,
               unsigned char *out, int *outlen)
{
    EVP_CIPHER_CTX *ctx = EVP_CIPHER_CTX_new();
    int n = 0, m = 0;
    int ok = ctx && EVP_CipherInit_ex(ctx, EVP_aes_128_cbc(), NULL, key, iv, enc) == 1
             && EVP_CipherUpdate(ctx, out, &n, in, inlen) == 1 && EVP_CipherFinal_ex(ctx, out + n, &m) == 1;
    EVP_CIPHER_CTX_free(ctx);
    *outlen = n + m;
    return ok;
}

static int rsa_oaep(int enc, EVP_PKEY *key, const unsigned char *in, size_t inlen, unsigned char *out, size_t *outlen)
{
    EVP_PKEY_CTX *ctx = EVP_PKEY_CTX_new(key, NULL);
    int ok = ctx && (enc ? EVP_PKEY_encrypt_init(ctx) : EVP_PKEY_decrypt_init(ctx)) == 1
             && EVP_PKEY_CTX_set_rsa_padding(ctx, RSA_PKCS1_OAEP_PADDING) == 1
             && (enc ? EVP_PKEY_encrypt(ctx, out, outlen, in, inlen) : EVP_PKEY_decrypt(ctx, out, outlen, in, inlen)) == 1;
    EVP_PKEY_CTX_free(ctx);
    return ok;
}

/* envolpetype 1 seals indata to the certificate; 2 opens it with the session's private key. */
uint32_t SEH_Envelope(uint32_t hSE, uint16_t envolpetype, const unsigned char *indata, uint32_t inlength,
                      unsigned char *outdata, uint32_t *outlength, const unsigned char *certificate, uint16_t certlength)
{
    unsigned char key[16], iv[16], ek[1024];
    size_t eklen = sizeof ek;
    int n = 0;
    if (envolpetype == 1) {
        X509 *x = parse_cert(certificate, certlength);
        if (!x) return SE_ERROR_INVALID_CERT;
        EVP_PKEY *pub = X509_get_pubkey(x);
        int ok = pub && RAND_bytes(key, 16) == 1 && RAND_bytes(iv, 16) == 1 && rsa_oaep(1, pub, key, 16, ek, &eklen);
        EVP_PKEY_free(pub);
        X509_free(x);
        if (!ok) return SE_ERROR_ENVELOPE;
        unsigned char *p = outdata;
        *p++ = 1;
        *p++ = (unsigned char)(eklen >> 8);
        *p++ = (unsigned char)eklen;
        memcpy(p, ek, eklen); p += eklen;
        memcpy(p, iv, 16); p += 16;
        if (!aes(1, key, iv, indata, (int)inlength, p, &n)) return SE_ERROR_ENVELOPE;
        *outlength = (uint32_t)(p - outdata) + (uint32_t)n;
        return SE_SUCCESS;
    }
    session_t *s = get_session(hSE);
    if (!s || !s->key) return SE_ERROR_PRIKEY_NOT_LOAD;
    if (inlength < 3 || indata[0] != 1) return SE_ERROR_ENVELOPE;
    size_t klen = ((size_t)indata[1] << 8) | indata[2];
    if (inlength < 3 + klen + 16) return SE_ERROR_ENVELOPE;
    size_t keylen = sizeof ek;
    if (!rsa_oaep(0, s->key, indata + 3, klen, ek, &keylen) || keylen != 16) return SE_ERROR_ENVELOPE;
    const unsigned char *body = indata + 3 + klen + 16;
    if (!aes(0, ek, indata + 3 + klen, body, (int)(inlength - 3 - klen - 16), outdata, &n)) return SE_ERROR_ENVELOPE;
    *outlength = (uint32_t)n;
    return SE_SUCCESS;
}

uint32_t SEH_VerifyCertificate(uint32_t hSE, const unsigned char *certificate, uint16_t length)
{
    X509 *x = parse_cert(certificate, length);
    if (!x) return SE_ERROR_INVALID_CERT;
    int ok = X509_cmp_current_time(X509_get0_notBefore(x)) < 0 && X509_cmp_current_time(X509_get0_notAfter(x)) > 0;
    X509_free(x);
    return ok ? SE_SUCCESS : SE_ERROR_CERT_EXPIRED;
}

uint32_t SEH_PEMEncode(uint32_t hSE, const unsigned char *indata, uint32_t indatalen, unsigned char *pemdata, uint32_t *pemlen)
{
    uint32_t need = (indatalen + 2) / 3 * 4 + (indatalen + 47) / 48;
    if (need > *pemlen) return SE_ERROR_NO_ENOUGH_BUFFER;
    unsigned char *tmp = malloc(need + 1);
    EVP_ENCODE_CTX *ctx = EVP_ENCODE_CTX_new();
    int n = 0, m = 0;
    EVP_EncodeInit(ctx);
    int ok = EVP_EncodeUpdate(ctx, tmp, &n, indata, (int)indatalen) == 1;
    EVP_EncodeFinal(ctx, tmp + n, &m);
    EVP_ENCODE_CTX_free(ctx);
    if (ok) { memcpy(pemdata, tmp, n + m); *pemlen = (uint32_t)(n + m); }
    free(tmp);
    return ok ? SE_SUCCESS : SE_ERROR_PEM_ENCODE;
}

uint32_t SEH_PEMDecode(uint32_t hSE, const unsigned char *pem, uint32_t pemlen, unsigned char *outdata, uint32_t *outlen)
{
    int n = 0;
    unsigned char *tmp = unpem(pem, pemlen, -1, &n);
    uint32_t ret = SE_SUCCESS;
    if (n < 0) ret = SE_ERROR_PEM_DECODE;
    else if ((uint32_t)n > *outlen) ret = SE_ERROR_NO_ENOUGH_BUFFER;
    else { memcpy(outdata, tmp, n); *outlen = (uint32_t)n; }
    free(tmp);
    return ret;
}

static int put(const char *text, int len, unsigned char *out, uint16_t *outlen)
{
    if (len < 0) len = (int)strlen(text);
    if (len > *outlen) return 0;
    memcpy(out, text, len);
    *outlen = (uint16_t)len;
    return 1;
}

static int put_name(X509_NAME *name, int nid, unsigned char *out, uint16_t *outlen)
{
    int i = X509_NAME_get_index_by_NID(name, nid, -1);
    if (i < 0) return put("", 0, out, outlen);
    unsigned char *utf8 = NULL;
    int n = ASN1_STRING_to_UTF8(&utf8, X509_NAME_ENTRY_get_data(X509_NAME_get_entry(name, i)));
    int ok = n >= 0 && put((char *)utf8, n, out, outlen);
    OPENSSL_free(utf8);
    return ok;
}

static int put_time(const ASN1_TIME *t, unsigned char *out, uint16_t *outlen)
{
    struct tm tm;
    char text[32];
    if (ASN1_TIME_to_tm(t, &tm) != 1) return 0;
    strftime(text, sizeof text, "%Y%m%d%H%M%S", &tm);
    return put(text, -1, out, outlen);
}

uint32_t SEH_GetCertDetail(uint32_t hSE, const unsigned char *DerCert, uint16_t DerCertLen, uint16_t ItemNo,
                           unsigned char *ItemValue, uint16_t *ItemLength)
{
    static const int nids[] = { NID_countryName, NID_organizationName, NID_organizationalUnitName,
                                NID_stateOrProvinceName, NID_commonName, NID_localityName, NID_pkcs9_emailAddress };
    X509 *x = parse_cert(DerCert, DerCertLen);
    if (!x) return SE_ERROR_INVALID_CERT;
    char text[128];
    int ok = 0;
    if (ItemNo == 1) {
        snprintf(text, sizeof text, "%ld", X509_get_version(x) + 1);
        ok = put(text, -1, ItemValue, ItemLength);
    } else if (ItemNo == 2) {
        BIGNUM *bn = ASN1_INTEGER_to_BN(X509_get0_serialNumber(x), NULL);
        char *hex = bn ? BN_bn2hex(bn) : NULL;
        if (hex) {
            snprintf(text, sizeof text, "%s%s", strlen(hex) % 2 ? "0" : "", hex);
            ok = put(text, -1, ItemValue, ItemLength);
        }
        OPENSSL_free(hex);
        BN_free(bn);
    } else if (ItemNo == 3) {
        ok = put(OBJ_nid2ln(X509_get_signature_nid(x)), -1, ItemValue, ItemLength);
    } else if (ItemNo >= 4 && ItemNo <= 10) {
        ok = put_name(X509_get_issuer_name(x), nids[ItemNo - 4], ItemValue, ItemLength);
    } else if (ItemNo == 11) {
        ok = put_time(X509_get0_notBefore(x), ItemValue, ItemLength);
    } else if (ItemNo == 12) {
        ok = put_time(X509_get0_notAfter(x), ItemValue, ItemLength);
    } else if (ItemNo >= 13 && ItemNo <= 19) {
        ok = put_name(X509_get_subject_name(x), nids[ItemNo - 13], ItemValue, ItemLength);
    } else if (ItemNo == 20) {
        unsigned char *der = NULL;
        int n = i2d_PUBKEY(X509_get0_pubkey(x), &der);
        ok = n > 0 && put((char *)der, n, ItemValue, ItemLength);
        OPENSSL_free(der);
    }
    X509_free(x);
    return ok ? SE_SUCCESS : SE_ERROR_GET_CERT_DETAIL;
}

uint32_t SEH_GetCertInfoByOID(uint32_t hSE, const unsigned char *dercert, uint16_t dercertlen, const char *oid,
                              unsigned char *uniqueid, uint16_t *idlen)
{
    X509 *x = parse_cert(dercert, dercertlen);
    if (!x) return SE_ERROR_INVALID_CERT;
    ASN1_OBJECT *obj = OBJ_txt2obj(oid, 1);
    int i = obj ? X509_get_ext_by_OBJ(x, obj, -1) : -1;
    uint32_t ret = SE_ERROR_OID_NOT_FOUND;
    if (i >= 0) {
        ASN1_OCTET_STRING *data = X509_EXTENSION_get_data(X509_get_ext(x, i));
        const unsigned char *p = ASN1_STRING_get0_data(data);
        ASN1_TYPE *t = d2i_ASN1_TYPE(NULL, &p, ASN1_STRING_length(data));
        unsigned char *utf8 = NULL;
        int n = t && t->type != V_ASN1_SEQUENCE && t->type != V_ASN1_OBJECT && t->type != V_ASN1_BOOLEAN
                && t->type != V_ASN1_NULL ? ASN1_STRING_to_UTF8(&utf8, t->value.asn1_string) : -1;
        ret = n >= 0 && put((char *)utf8, n, uniqueid, idlen) ? SE_SUCCESS : SE_ERROR_GET_CERT_DETAIL;
        OPENSSL_free(utf8);
        ASN1_TYPE_free(t);
    }
    ASN1_OBJECT_free(obj);
    X509_free(x);
    return ret;
}
