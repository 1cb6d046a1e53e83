/*
 * Extension that exposes the object's Dropdown under the id "dropdown"; RequireComponent makes
 * sure a Dropdown is there to fetch.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Dropdown))]
public class DropdownExtension : Extension {
    internal Dropdown dropdown;

    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        id = "dropdown";
        dropdown = GetComponent<Dropdown>();
    }
}
