#region Using_Directives
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;
#endregion

namespace ElneLor.WorkFlowRegex {
	/// <summary>
	/// Evaluator - compiles the expression at run time and calls the generated static method.
	/// </summary>
	public partial class Evaluator {
		/// <summary>
		/// Compiles the expression into a generated class whose static method staticMethodName
		/// returns it, keeps the compiled type and an instance of it, and returns the method's result.
		/// </summary>
		private object Evaluate( string expression ) {
			string source = "using System;\n"
				+ "namespace ElneLor.WorkFlowRegex.Generated {\n"
				+ "  public class Expression {\n"
				+ "    public static object " + staticMethodName + "() { return " + expression + "; }\n"
				+ "  }\n"
				+ "}\n";
			CompilerParameters parameters = new CompilerParameters();
			parameters.GenerateExecutable = false;
			parameters.GenerateInMemory = true;
			parameters.ReferencedAssemblies.Add( "System.dll" );
			CompilerResults results;
			using( CSharpCodeProvider provider = new CSharpCodeProvider() ) {
				results = provider.CompileAssemblyFromSource( parameters, source );
			}
			if( results.Errors.HasErrors ) {
				StringBuilder errors = new StringBuilder( "Error evaluating expression: " + expression );
				foreach( CompilerError error in results.Errors ) {
					errors.Append( Environment.NewLine ).Append( error.ErrorText );
				}
				throw new ArgumentException( errors.ToString(), "expression" );
			}
			classType = results.CompiledAssembly.GetType( "ElneLor.WorkFlowRegex.Generated.Expression" );
			classInstance = Activator.CreateInstance( classType );
			return classType.InvokeMember( staticMethodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static, null, classInstance, null );
		}
	}
}
