/*
 * PierceableEntity subtype with no own members; the eye in Scene uses it.
 */
using UnityEngine;

public class EnemyEntity : PierceableEntity {

}
