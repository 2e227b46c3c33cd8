/*
 * Callback signatures for two geometries that collide, with their contact list, or that separate.
 */
namespace CyviRex.Phys.Collisions
{
    public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);
    public delegate void SeparationEventHandler(Geom geometry1, Geom geometry2);
}
