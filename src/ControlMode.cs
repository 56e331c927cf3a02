/*
 * Two control modes, simple and touch, numbered from one.
 */
using UnityEngine;

public enum ControlMode
{
    simple = 1,
    touch = 2
}
