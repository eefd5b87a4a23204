#region Using_Directives
using System;
using System.Reflection.Emit;
using System.Web;
using log4net;
#endregion

namespace ElneLor.WorkFlowRegex {
	/// <summary>
	/// Evaluator - Evaluates expressions.
	/// </summary>
	public partial class Evaluator {
		/// <summary>
		/// Expression evaluates to int.
		/// </summary>
		public int EvaluateInt( string expression ){ return (int)Evaluate(expression); }
		/// <summary>
		/// Expression evaluates to string.
		/// </summary>
		public string EvaluateString( string expression ){ return (string)Evaluate(expression); }
		/// <summary>
		/// Expression evaluates to bool.
		/// </summary>
		public bool EvaluateBool( string expression ){ return (bool)Evaluate(expression); }

		// internal variables
		private const string staticMethodName = "__foo"; // static method name
		/// <summary>
		/// These two fields stay null until an expression has been compiled. The typed Evaluate
		/// wrappers cast the result directly, so a value of another type throws
		/// InvalidCastException.
		/// </summary>
		private Type classType = null;     // compiled expression type
		private object classInstance = null; // instance of expression type

    /// <summary>
    /// Runs crElneLor.Startup() before any Evaluator is used.
    /// </summary>
    static Evaluator() {
      crElneLor.Startup();
    }
	}
}
