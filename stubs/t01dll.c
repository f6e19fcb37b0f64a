/*
 * t01dll.c -- STAND-IN for the native "t01dll" decoder library.
 *
 * The real t01dll (wrapped by brimeto/t01lib/Ct01lib.cs, driven by
 * brimeto/file/Ct01File.cs and by Ct00File) decodes a compressed
 * receiver format that is not available here. This stand-in does NOT decode
 * that format. It decodes, for real, a plain documented framing of DAT blocks
 * ("T01S", below), so that T01/T00 input can be exercised end to end. Files in
 * the real compressed format are not recognised: their bytes are skipped or
 * reported as framing errors.
 *
 * Built by Brimeto.csproj as $(OutDir)libt01dll.so
 *   gcc -shared -fPIC -D_GNU_SOURCE -O2 -o libt01dll.so t01dll.c -ldl
 * App.config maps both DllImport names "t01dll" and "t01dll.dll" to it.
 *
 * =========================================================================
 * FRAMING "T01S" (used for both T01 and T00 input)
 * =========================================================================
 *
 *   offset   size  field
 *   0        1     STX     = 0x02
 *   1        1     LEN_LO  = LEN & 0xFF
 *   2        1     LEN_HI  = LEN >> 8           (LEN = payload length, uint16 LE)
 *   3        LEN   PAYLOAD = one or more DAT blocks, back to back
 *   3+LEN    1     CHK     = (LEN_LO + LEN_HI + sum of all PAYLOAD bytes) mod 256
 *   4+LEN    1     ETX     = 0x03
 *
 *   Total frame size = LEN + 5.   4 <= LEN <= 10239.
 *
 *   DAT block (exactly as in a plain .dat file, see file/cdatheader.cs):
 *     byte 0  preamble   = 0x74 ('t')
 *     byte 1  len1
 *     byte 2  len2
 *     byte 3  recordType
 *     byte 4.. body
 *   Its total size INCLUDING the 4 header bytes is CdatHeader.length():
 *     recordType 0, 1, 2                 -> len2
 *     recordType 12, 17, 27, 29, 101, 102 -> len1 + 256*len2
 *     any other recordType               -> len1   (len2 is then free, e.g. a subtype)
 *   Each block must be >= 4 bytes, and the blocks must fill PAYLOAD exactly.
 *
 *   T01 input: a frame may hold any number (>= 1) of DAT blocks.
 *   T00 input: a frame must hold exactly one DAT block.
 *
 *   Bytes outside frames (before an STX) are skipped silently, so a file may
 *   begin with e.g. a text signature that contains no 0x02 byte.
 *   Concatenating the payloads of all frames gives a valid .dat block stream.
 *
 *   Example (one DAT type 11 block of 8 bytes: 74 08 00 0B 01 02 03 04):
 *     02 08 00 74 08 00 0B 01 02 03 04 9F 03
 *     CHK = (08+00+74+08+00+0B+01+02+03+04) & 0xFF = 0x9F
 *
 * Decoding state machine (one call per input byte):
 *   HUNT     b==0x02 -> LEN_LO, else stay (return 0)
 *   LEN_LO   len = b                                     -> LEN_HI
 *   LEN_HI   len |= b<<8; len<4 || len>10239 -> error length (3), HUNT
 *                                                         -> PAYLOAD
 *   PAYLOAD  store b; after LEN bytes                     -> CHK
 *   CHK      b != checksum -> error checksum (2), HUNT;   else -> ETX
 *   ETX      b != 0x03     -> error postamble (5), HUNT
 *            split PAYLOAD: block not starting 0x74 -> error preamble (4);
 *            header cut off / length()<4 / block past LEN -> error length (3);
 *            (T00 only) more than one block -> error length (3)
 *            otherwise: the frame's records are available, HUNT.
 *   After an error the next byte is examined in HUNT (resynchronisation on the
 *   next STX). A damaged frame is rejected as a whole. Limitation: if LEN
 *   itself is damaged but in range, the frames inside the claimed span are
 *   lost too; an incomplete frame at end of input is dropped silently (the
 *   caller has no flush).
 *
 * =========================================================================
 * ENTRY POINTS (only those Ct01lib.cs reaches)
 * =========================================================================
 *  err codes = Ct01lib.errors: none 0, eof 1, checksum 2, length 3,
 *  preamble 4, postamble 5, decompression 7.
 *  Every call writes every out-slot it is given: *err (1 byte),
 *  *pMoreRecords (1 byte), *datRecType (2 bytes), always.
 *
 *  void* t01dll_newExpandState(void)
 *  void* t01dll_GetT01StateHandle(void)
 *      A fresh decoder (never NULL unless out of memory).
 *  void* t01dll_FreeT01StateHandle(void* h)
 *      Frees h (NULL / unknown handle: no-op). Returns NULL.
 *  void  t01dll_freeExpandState(void* h)
 *      The same, for the state that t01dll_newExpandState made.
 *  void  t01dll_freeT01Lib(void)
 *      No-op: it runs when the last Ct01lib is released, possibly on the
 *      finalizer thread, so it must not touch any state.
 *
 *  int16_t t01dll_getT01RecordByByte(h, uint8_t b, uint8_t* err,
 *                                    uint8_t newData, uint8_t* pMoreRecords)
 *    newData != 0: consume b (any records still cached are discarded).
 *      0  -> need more bytes (*err = 0)
 *      1  -> a frame completed; record 1 of n is current;
 *            *pMoreRecords = (n > 1)
 *      -c -> framing error c (*err = c)
 *    newData == 0: b is ignored; drain the cache.
 *      k  -> record k (2..n) is current; *pMoreRecords = (k < n)
 *      0  -> nothing cached (*err = 1, eof)
 *  int16_t t01dll_getT00RecordByByte(h, uint8_t b, uint8_t* err)
 *      As above with newData = 1, but a frame must hold exactly one record:
 *      1 = record complete, 0 = need more, -c = error c.
 *  uint16_t t01dll_processT01Record(h, int16_t k, int16_t* datRecType,
 *                                   uint8_t* err)
 *      k = the current record: *datRecType = its DAT type, returns its total
 *      length (CdatHeader.length(), header included). Otherwise returns 0,
 *      *datRecType = 0, *err = 1 (nothing current) or 7 (k not current).
 *  int32_t t01dll_retrieveDATRecord(h, int16_t datRecType, uint8_t* datRec,
 *                                   uint8_t* err)
 *      BOOL as int32 0/1. If a record is current and its type is datRecType:
 *      copies exactly its length bytes (the whole DAT block, from the 0x74)
 *      and returns 1 (repeatable). Else returns 0, *err = 1 (nothing current)
 *      or 7 (type mismatch), datRec untouched.
 *  A NULL or unknown handle in a decode call: getT0x -> -7 with *err = 7
 *  (and *pMoreRecords = 0); process -> 0 (*err = 7); retrieve -> 0 (*err = 7).
 *  "Unknown" is detected with a magic word in the state (NULL always safe).
 *  The current record stays valid until the next getT0x call or a free.
 */

#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define T01S_STX          0x02u
#define T01S_ETX          0x03u
#define DAT_PREAMBLE      0x74u
#define DAT_HEADER_SIZE   4u
#define T01S_MIN_LEN      4u
#define T01S_MAX_LEN      10239u          /* < Ct01File maxBufferSize (10240) */
#define T01S_MAX_RECORDS  (T01S_MAX_LEN / DAT_HEADER_SIZE)
#define STATE_MAGIC       0x54303153u     /* "T01S" */

enum t01_err {
	ERR_NONE = 0,
	ERR_EOF = 1,
	ERR_CHECKSUM = 2,
	ERR_LENGTH = 3,
	ERR_PREAMBLE = 4,
	ERR_POSTAMBLE = 5,
	ERR_DECOMPRESSION = 7
};

enum rx_state { ST_HUNT, ST_LEN_LO, ST_LEN_HI, ST_PAYLOAD, ST_CHK, ST_ETX };

typedef struct t01s_state {
	uint32_t magic;
	int      rx;                             /* enum rx_state */
	uint16_t len;                            /* payload length of the frame in progress */
	uint16_t got;                            /* payload bytes received so far */
	uint8_t  sum;                            /* running checksum */
	uint16_t nrec;                           /* records of the last good frame (0 = none) */
	uint16_t cur;                            /* current record, 1-based (0 = none) */
	uint16_t off[T01S_MAX_RECORDS];          /* block offsets in payload */
	uint16_t rlen[T01S_MAX_RECORDS];         /* block lengths */
	uint8_t  payload[T01S_MAX_LEN];
} t01s_state;

/* CdatHeader.length() */
static unsigned dat_block_length(const uint8_t *hdr)
{
	unsigned len1 = hdr[1], len2 = hdr[2], type = hdr[3];
	switch (type) {
	case 0: case 1: case 2:
		return len2;
	case 12: case 17: case 27: case 29: case 101: case 102:
		return len1 + 256u * len2;
	default:
		return len1;
	}
}

static t01s_state *as_state(void *h)
{
	t01s_state *s = (t01s_state *)h;
	if (s == NULL || s->magic != STATE_MAGIC)
		return NULL;
	return s;
}

static void *new_state(void)
{
	t01s_state *s = (t01s_state *)calloc(1, sizeof(t01s_state));
	if (s != NULL) {
		s->magic = STATE_MAGIC;
		s->rx = ST_HUNT;
	}
	return s;
}

/* Split the payload of a complete frame into DAT blocks. Returns 0 or an error code. */
static int split_payload(t01s_state *s, int single)
{
	unsigned pos = 0, n = 0;
	while (pos < s->len) {
		unsigned blen;
		if (s->payload[pos] != DAT_PREAMBLE)
			return ERR_PREAMBLE;
		if (pos + DAT_HEADER_SIZE > s->len)
			return ERR_LENGTH;
		blen = dat_block_length(&s->payload[pos]);
		if (blen < DAT_HEADER_SIZE || pos + blen > s->len)
			return ERR_LENGTH;
		s->off[n] = (uint16_t)pos;
		s->rlen[n] = (uint16_t)blen;
		n++;
		pos += blen;
	}
	if (n == 0 || (single && n != 1))
		return ERR_LENGTH;
	s->nrec = (uint16_t)n;
	s->cur = 1;
	return ERR_NONE;
}

/* Feed one byte. Returns 0 (need more), 1 (frame complete, record 1 current) or -code. */
static int feed_byte(t01s_state *s, uint8_t b, int single)
{
	int e;
	switch (s->rx) {
	case ST_HUNT:
		if (b == T01S_STX) {
			s->sum = 0;
			s->rx = ST_LEN_LO;
		}
		return 0;
	case ST_LEN_LO:
		s->len = b;
		s->sum = (uint8_t)(s->sum + b);
		s->rx = ST_LEN_HI;
		return 0;
	case ST_LEN_HI:
		s->len = (uint16_t)(s->len | ((unsigned)b << 8));
		s->sum = (uint8_t)(s->sum + b);
		if (s->len < T01S_MIN_LEN || s->len > T01S_MAX_LEN) {
			s->rx = ST_HUNT;
			return -ERR_LENGTH;
		}
		/* A new frame overwrites the payload: nothing earlier remains available. */
		s->nrec = 0;
		s->cur = 0;
		s->got = 0;
		s->rx = ST_PAYLOAD;
		return 0;
	case ST_PAYLOAD:
		s->payload[s->got++] = b;
		s->sum = (uint8_t)(s->sum + b);
		if (s->got == s->len)
			s->rx = ST_CHK;
		return 0;
	case ST_CHK:
		if (b != s->sum) {
			s->rx = ST_HUNT;
			return -ERR_CHECKSUM;
		}
		s->rx = ST_ETX;
		return 0;
	case ST_ETX:
	default:
		s->rx = ST_HUNT;
		if (b != T01S_ETX)
			return -ERR_POSTAMBLE;
		e = split_payload(s, single);
		if (e != ERR_NONE) {
			s->nrec = 0;
			s->cur = 0;
			return -e;
		}
		return 1;
	}
}

/* ------------------------------------------------------------------------- */
/* Exports                                                                    */
/* ------------------------------------------------------------------------- */

void *t01dll_newExpandState(void)
{
	return new_state();
}

void *t01dll_GetT01StateHandle(void)
{
	return new_state();
}

void *t01dll_FreeT01StateHandle(void *state)
{
	t01s_state *s = as_state(state);
	if (s != NULL) {
		s->magic = 0;
		free(s);
	}
	return NULL;
}

void t01dll_freeExpandState(void *state)
{
	t01dll_FreeT01StateHandle(state);
}

void t01dll_freeT01Lib(void)
{
	/* Deliberately empty: see the header comment. */
}

int16_t t01dll_getT01RecordByByte(void *state, uint8_t aByte, uint8_t *err,
                                  uint8_t newData, uint8_t *pMoreRecords)
{
	t01s_state *s = as_state(state);
	int r;

	if (err != NULL)
		*err = ERR_NONE;
	if (pMoreRecords != NULL)
		*pMoreRecords = 0;
	if (s == NULL) {
		if (err != NULL)
			*err = ERR_DECOMPRESSION;
		return -ERR_DECOMPRESSION;
	}

	if (newData == 0) {
		/* Drain: make the next cached record current. */
		if (s->cur == 0 || s->cur >= s->nrec) {
			s->cur = 0;
			s->nrec = 0;
			if (err != NULL)
				*err = ERR_EOF;
			return 0;
		}
		s->cur++;
		if (pMoreRecords != NULL)
			*pMoreRecords = (uint8_t)(s->cur < s->nrec ? 1 : 0);
		return (int16_t)s->cur;
	}

	/* New byte: any record still cached is discarded. */
	s->cur = 0;
	r = feed_byte(s, aByte, 0);
	if (r > 0) {
		if (pMoreRecords != NULL)
			*pMoreRecords = (uint8_t)(s->nrec > 1 ? 1 : 0);
		return (int16_t)r;
	}
	if (r < 0 && err != NULL)
		*err = (uint8_t)(-r);
	return (int16_t)r;
}

int16_t t01dll_getT00RecordByByte(void *state, uint8_t aByte, uint8_t *err)
{
	t01s_state *s = as_state(state);
	int r;

	if (err != NULL)
		*err = ERR_NONE;
	if (s == NULL) {
		if (err != NULL)
			*err = ERR_DECOMPRESSION;
		return -ERR_DECOMPRESSION;
	}
	s->cur = 0;
	r = feed_byte(s, aByte, 1);
	if (r < 0 && err != NULL)
		*err = (uint8_t)(-r);
	return (int16_t)r;
}

/*
 * The current record of the decoder for processT01Record / retrieveDATRecord: its index, or -1
 * with *err set (7 for a NULL or unknown handle, 1 when no record is current).
 */
static int current_record(t01s_state *s, uint8_t *err)
{
	if (err != NULL)
		*err = ERR_NONE;
	if (s == NULL || s->cur == 0) {
		if (err != NULL)
			*err = (s == NULL) ? ERR_DECOMPRESSION : ERR_EOF;
		return -1;
	}
	return (int)s->cur - 1;
}

uint16_t t01dll_processT01Record(void *state, int16_t t01RecType, int16_t *datRecType,
                                 uint8_t *err)
{
	t01s_state *s = as_state(state);
	int i = current_record(s, err);

	if (datRecType != NULL)
		*datRecType = 0;
	if (i < 0)
		return 0;
	if (t01RecType != (int16_t)s->cur) {
		if (err != NULL)
			*err = ERR_DECOMPRESSION;
		return 0;
	}
	if (datRecType != NULL)
		*datRecType = (int16_t)s->payload[s->off[i] + 3u];
	return s->rlen[i];
}

int32_t t01dll_retrieveDATRecord(void *state, int16_t datRecType, uint8_t *datRec,
                                 uint8_t *err)
{
	t01s_state *s = as_state(state);
	int i = current_record(s, err);

	if (i < 0)
		return 0;
	if (datRecType != (int16_t)s->payload[s->off[i] + 3u] || datRec == NULL) {
		if (err != NULL)
			*err = ERR_DECOMPRESSION;
		return 0;
	}
	memcpy(datRec, &s->payload[s->off[i]], s->rlen[i]);
	return 1;
}
