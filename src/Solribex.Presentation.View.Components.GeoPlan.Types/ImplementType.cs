namespace Solribex.Presentation.View.Components.GeoPlan.Types
{
    /// <summary>
    /// Where a vehicle carries its implement.
    /// </summary>
    public enum ImplementType
    {
        /// <summary>Towed behind the vehicle on a hitch.</summary>
        Trailed,
        /// <summary>Carried ahead of the vehicle, as a harvester's header.</summary>
        Front
    }
}
