/*
 * Log severity levels stored as a byte, from None up to Error.
 */
using UnityEngine;

public enum LogLevel : byte {
    None,
    Debug,
    Info,
    Warning,
    Error,
}
