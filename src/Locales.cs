/*
 * Locale identifiers with explicit integer values 0 through 13.
 */
using UnityEngine;

public enum Locales {
	en = 0,
	de =1, 
	fr =2,
	it =3,
	ru = 4,
	pt = 5,
	rs = 6,
	hu = 7,
	ua = 8,
	sk =9,
	nl =10,
	ro =11,
	cn = 12,
	jp = 13
}
