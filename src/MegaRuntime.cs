/*
 * Declares two small enums: handle types and interpolation methods.
 */
using UnityEngine;
public enum MegaHandleType		{ Position, Free }
public enum MegaInterpMethod	{ None, Linear, Bez }
