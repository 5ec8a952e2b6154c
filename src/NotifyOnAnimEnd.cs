/*
 * An AnimNotify with no behavior of its own; its own type lets code register with
 * Listen<NotifyOnAnimEnd>.
 */
using UnityEngine;

public class NotifyOnAnimEnd : AnimNotify
{
}
