/// <summary>
/// What the Cado fires on an object it touches: keys, stars, gravity switches and portals.
/// </summary>
public interface ITriggerBehavior {
    void Trigger();
}
