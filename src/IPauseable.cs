/*
 * Lets a caller suspend an object with Pause and resume it with UnPause.
 */
using UnityEngine;

public interface IPauseable
{
    void Pause();
    void UnPause();
}
