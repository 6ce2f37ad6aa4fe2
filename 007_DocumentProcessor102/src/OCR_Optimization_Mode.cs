/*
 * Speed, balanced and accuracy are 1, 2 and 3, so zero names no member.
 */
namespace DocumentProcessor102
{
	public enum OCR_Optimization_Mode
	{
		OCR_OPTIMIZATION_SPEED = 1,
		OCR_OPTIMIZATION_BALANCED,
		OCR_OPTIMIZATION_ACCURACY
	}
}
