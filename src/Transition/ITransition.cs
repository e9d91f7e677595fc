/*
 * Contract requiring implementers to expose a readable and writable float Range property.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Transition
{
    public interface ITransition
    {
        float Range { get; set; }
    }
}
