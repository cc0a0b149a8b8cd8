/*
 * Subtitle languages in steps of ten, with DEFAULT as zero before any specific language.
 */
using UnityEngine;

public enum SubtitleLanguage
{
    DEFAULT,
    ENGLISH = 10,
    FRENCH = 20,
    SPANISH = 30,
    ITALIAN = 40,
    GERMAN = 50,
    RUSSIAN = 60,
    ICELANDIC = 70,
    PORTUGESE = 80,
    POLISH = 90,
    JAPANESE = 100
}
