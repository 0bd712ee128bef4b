// Stand-ins for the RPG kit's scripts that the game only looks up (AttackTriggerC, PlayerMecanimAnimationC, ShowEnemyHealthC, BulletShotC).
using UnityEngine;

public class AttackTriggerC : MonoBehaviour
{
}

public class PlayerMecanimAnimationC : MonoBehaviour
{
}

public class ShowEnemyHealthC : MonoBehaviour
{
}

public class BulletShotC : MonoBehaviour
{
}
