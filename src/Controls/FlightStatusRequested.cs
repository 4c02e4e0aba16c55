namespace Travel.Controls
{
    /// <summary>
    /// Raised with the flight leg whose status the user asked to see.
    /// </summary>
    public delegate void FlightStatusRequested(object sender, object leg);
}
