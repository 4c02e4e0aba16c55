namespace Travel.Controls
{
    /// <summary>
    /// Raised with the flight whose status the user asked to see.
    /// </summary>
    public delegate void FlightStatusRequested(object sender, object flight);
}
