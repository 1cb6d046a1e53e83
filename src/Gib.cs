/*
 * Gib entity whose Initialize only caches its "rigidbody" extension.
 */
using UnityEngine;

[RequireComponent(typeof(RigidbodyExtension))]
public class Gib : Entity {
    internal RigidbodyExtension rb;

    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        rb = (RigidbodyExtension)GetExtensionByID("rigidbody");
    }
}
