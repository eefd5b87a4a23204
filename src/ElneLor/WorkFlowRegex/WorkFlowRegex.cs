using System;
using System.Web;
using System.Security.Cryptography;
using ElneLor.Components;
namespace ElneLor.WorkFlowRegex
{
    /// <summary>
    /// Holds one named expression to evaluate, with the type its result is expected to have.
    /// </summary>
    public class EvaluatorItem
    {
        /// <summary>
        /// Result type that evaluating Expression should produce.
        /// </summary>
        public Type ReturnType;
        /// <summary>
        /// Name that identifies this item among the expressions being evaluated.
        /// </summary>
        public string Name;
        /// <summary>
        /// Source text evaluated for this item; it is kept as given and nothing here checks it.
        /// </summary>
        public string Expression;
    }
    #region StringCompareMethod
    /// <summary>
    ///   Specifies the method (binary / text) to be used when comparing strings.
    /// </summary>
    /// <remarks>
    ///   This enum is ported from the Visual Basic constant of the same name.
    ///   In VB.NET, this constant is used as a parameter to the String.StrComp method.
    /// </remarks>
    public enum StringCompareMethod
    {
        /// <summary>
        ///   Perform a binary comparison
        /// </summary>
        Binary,
        /// <summary>
        ///   Perform a textual comparison
        /// </summary>
        Text
    }
    #endregion
    #region ControlType
    /// <summary>
    ///   Specifies the type of the control
    /// </summary>
    public enum ControlType
    {
        /// <summary>
        ///   Control type Input
        /// </summary>
        Input,
        /// <summary>
        ///   Control type TextArea
        /// </summary>
        TextArea,
        /// <summary>
        ///   Control type Select
        /// </summary>
        Select,

        ///<summary>
        ///   Control type Checkbox
        /// </summary>
        Checkbox,

        ///<summary>
        ///   Control type ListView
        /// </summary>
        ListView,

        ///<summary>
        ///   Control type MacroInput
        /// </summary>
        MacroInput,


        ///<summary>
        ///   Control type MacroSelect
        /// </summary>
        MacroSelect,

        ///<summary>
        ///   Control type Calculate
        /// </summary>
        Calculate,

        ///<summary>
        ///   Control type Default
        /// </summary>
        Default



    }
    #endregion
}
