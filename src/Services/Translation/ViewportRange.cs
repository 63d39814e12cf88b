/*
 * Pair of top and bottom paragraph indices.
 */
namespace NxReader.Core.Services.Translation;

public record ViewportRange(int TopParaIdx, int BottomParaIdx);
