using System;
using System.Linq.Expressions;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard
{
	/// <summary>
	/// Optional hook that maps measured values to transformed ones per owner and property. When
	/// disabled or unset, both directions return the value unchanged.
	/// </summary>
	public static class TransformerManager
	{
		public static bool UseTransformer { get; set; } = true;

	    public static ITransformer Transformer { get; set; }

		/// <summary>
		/// Gets the transformed value.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="expression">The expression.</param>
		/// <param name="measuredValue">The measured value.</param>
		/// <returns></returns>
		public static double GetTransformedValue<T>(T owner, Expression<Func<T, object>> expression, double measuredValue)
		{
			if (!UseTransformer || Transformer == null)
				return measuredValue;
			// The expression overload resolves the member name, so the transformer receives the
			// same property string as the string overload.
			return Transformer.GetTransformedValue(owner, StaticReflection.GetMemberName(expression),
			                                     measuredValue);
		}

		/// <summary>
		/// Gets the transformed value.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="property">The property.</param>
		/// <param name="measuredValue">The measured value.</param>
		/// <returns></returns>
		public static double GetTransformedValue(object owner, string property, double measuredValue)
		{
			if (!UseTransformer || Transformer == null)
				return measuredValue;
			return Transformer.GetTransformedValue(owner, property, measuredValue);
		}

		/// <summary>
		/// Sets the transformed value.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="expression">The expression.</param>
		/// <param name="transformedValue">The transformed value.</param>
		/// <returns></returns>
		public static double SetTransformedValue<T>(T owner, Expression<Func<T, object>> expression, double transformedValue)
		{
			// This is the reverse direction: it takes a transformed value and returns what the
			// transformer yields for it.
			if (UseTransformer && Transformer != null)
				return Transformer.SetTransformedValue(owner, StaticReflection.GetMemberName(expression), transformedValue);
			return transformedValue;
		}

		/// <summary>
		/// Sets the transformed value.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="property">The property.</param>
		/// <param name="transformedValue">The transformed value.</param>
		/// <returns></returns>
		public static double SetTransformedValue(object owner, string property, double transformedValue)
		{
			if (UseTransformer && Transformer != null)
				return Transformer.SetTransformedValue(owner, property, transformedValue);
			return transformedValue;
		}
	}
}
