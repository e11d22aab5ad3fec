using UnityEngine;
using System.Collections.Generic;
using System.Collections;


/// <summary>
/// Gauge that shows a fixed frame picked with SetIndex instead of running through the frames in
/// turn.
/// </summary>
class GaugeTiledTexture : AnimateTiledTexture
{
    public const int COLUMNS =5;
    public const int COLUMNS_DIV = 20;
    public const int ROWS = 1;
    int manualIndex=0;

    public void SetIndex(int dhp) {
        // Reverses the index: with 5 columns, dhp 0 shows frame 4 and dhp 4 shows frame 0; values
        // outside 0..4 go off the strip.
        manualIndex = ((COLUMNS-1) - dhp);
    }

    public override System.Collections.IEnumerator updateTiling()
    {
        _isPlaying = true;
        var checkAgainst = _rows * _columns;
        while (true)
        {
            // reset before resetting the UV
            if (_index >= (checkAgainst))
            {
                _index = 0;

                // the animation has completed
                if (_playOnce)
                {
                    // if we are running a set of rows and the new clip is set to run only once we reset the checkAgainst
                    if (checkAgainst == _columns)
                    {
                        if (_enableEvents)
                            HandleCallbacks(_voidEventCallbackList);

                        if (_disableUponCompletion)
                            GetComponent<Renderer>().enabled = false;

                        _isPlaying = false;

                        yield break;
                    }
                    else
                    {
                        checkAgainst = _columns;
                    }
                }
            }

            // Overrides the frame counter every tick, so the wrap and play-once branch above only
            // runs when manualIndex is at least 5.
            _index =manualIndex;

            ApplyOffset();

            yield return new WaitForSeconds(1f / _framesPerSecond);
        }
    }



    protected override int _columns { get { return COLUMNS; } }
    protected  override int _rows { get { return ROWS; } }


}
