namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// Defines an interface an object should implement if exposing one or more annotations.
    /// </summary>
    public interface IAnnotationsContainer
    {
        #region Accessors

        /// <summary>
        /// The collection of Annotations on the container.
        /// </summary>
        Annotations Annotations { get; }

        #endregion Accessors
    }

}
