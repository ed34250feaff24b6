/*
 * Holds an image value together with the content id that refers to it.
 */
namespace SelvoRio.Application.Contracts.Base;

public class LinkedImage
{
    public string Image { get; set; }

    public string ContentId { get; set; }
}
