/*
 * Concrete pool type for BulletProjectile, closing the generic ObjectPooling with no additions.
 */
using TelviLin;
using UnityEngine;
using Bubbles.Controller;

public class ObjectPoolingBullets : Bubbles.Controller.ObjectPooling<BulletProjectile, ObjectPoolingBullets>
{
}
