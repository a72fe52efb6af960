/*
 * Three values by default numbering: mivarexInt 0, mivarexDecimal 1, Number 2.
 */
namespace CalreTix.Core.Enums
{
    public enum MivarexDataType
    {
        mivarexInt,
        mivarexDecimal,
        Number
    }
}
