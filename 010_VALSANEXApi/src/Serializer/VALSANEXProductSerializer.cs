/*
 * Reuses the base XML serializer and reports the version-2 product media type that
 * VALSANEXProductRequest sends in Accept.
 */
using Siesta.Serializers;

namespace VALSANEX.Api.Serializer
{
	public class VALSANEXProductSerializer : SerializerXml
	{
		public VALSANEXProductSerializer ()
		{
		}

		public override string ContentType {
			get {
				return "application/vnd.homeretailgroup.product;version=2;format=xml";
			}
		}
	}
}
