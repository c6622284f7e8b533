/*
 * Tests two values against a comparison operand; only Equal is handled, by comparing the values'
 * ToString results.
 */
using System;

namespace syvelin.Eden
{
    public class SceneMath
    {
        public enum EOperands
        {
            Equal,
			EqualLower,
			EqualGreather,
			Lower,
			Greather,
        };

		public SceneMath()
		{
		}

		static public bool SimpleLogic( EOperands eOperand, object val0, object val1)
		{
			bool bRes=false;
			try
			{
				switch(eOperand)
				{
					case EOperands.Equal:
						bRes = ( val0.ToString()==val1.ToString() );
					break;
					// Other operands throw here, and the catch logs the exception and returns
					// false, as it also does when either value is null.
					default:
						throw new syvelinException( EError.NotImplemented, "Operand "+eOperand+" not implemented" );
				}
			}
			catch( Exception ex )
			{
				Console.WriteLine(ex);
			}

			return bRes;
		}

    }
}
