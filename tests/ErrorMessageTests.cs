/*
 * Checks that AppConstants.GetDefaultErrorMessage gives each listed error type its own text, gives
 * ERROR_WS_CLASSROOM_BLOCKED a fallback text containing "Indeterminado", and that NO_ERROR is
 * zero.
 */
using Xunit;

public class ErrorMessageTests
{
    [Fact]
    public void EachErrorHasItsMessageAndUnknownOnesFallBack()
    {
        Assert.Equal("Respuesta correcta", AppConstants.GetDefaultErrorMessage(EnumErrorTypes.NO_ERROR));
        Assert.Contains("Revisa tu conexión de red", AppConstants.GetDefaultErrorMessage(EnumErrorTypes.ERROR_BAD_CONNECTION));
        Assert.Contains("Indeterminado", AppConstants.GetDefaultErrorMessage(EnumErrorTypes.ERROR_WS_CLASSROOM_BLOCKED));
        Assert.Equal(0, (int)EnumErrorTypes.NO_ERROR);
    }
}
