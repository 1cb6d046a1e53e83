/*
 * An EnemyEntity subtype with no own members; Scene sets its stats.
 */
using UnityEngine;

public class BossEnemy : EnemyEntity {

}
