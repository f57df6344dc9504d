/*
 * Plays background music and effects from child AudioSources. S's children form a music playlist
 * that loops until a stage of 5 or more is set; the music then fades out and hands over to track
 * 3. The component's own children are split by position: all but the last seven are 2D effects,
 * the next two are positional 3D effects and the last five are drone sounds. The three enums index
 * those groups.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
    AudioSource[] Audio;
    AudioSource[] Audio_3D;
    AudioSource[] Drone_Audio;
    public AudioSource[] Before_Play;
    public Transform S;
    AudioSource[] A;
    int Idx;
    int Stage;
    const int idx_3D = 2;
    const int idx_Drone = 5;
    // Start is called before the first frame update
    
    void Start()
    {
        A = new AudioSource[S.childCount];
        for(int i=0; i<A.Length; i++){
            A[i] = S.GetChild(i).GetComponent<AudioSource>();
        }
        Idx = 0;
        A[Idx].Play();
        // With 20 children, this gives 13 effects at 0 to 12, 3D sounds at 13 and 14, and drone
        // sounds at 15 to 19.
        Audio = new AudioSource[transform.childCount - idx_3D - idx_Drone];
        for(int i=0; i<Audio.Length ; i++){
            Audio[i] = transform.GetChild(i).GetComponent<AudioSource>();
        }
        Audio_3D = new AudioSource[idx_3D];
        for(int i=0; i<Audio_3D.Length ; i++){
            Audio_3D[i] = transform.GetChild(i+Audio.Length).GetComponent<AudioSource>();
        }
        Drone_Audio = new AudioSource[idx_Drone];
        for(int i=0; i<Drone_Audio.Length; i++){
            Drone_Audio[i] = transform.GetChild(i+Audio.Length+Audio_3D.Length).GetComponent<AudioSource>();
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        // Stage starts at 0, so the playlist cycles until PLAY_BACKGROUND_MUSIC passes 5 or more.
        if(Stage < 5){
            if(!A[Idx].isPlaying){
                if(Idx < A.Length - 1){
                    Idx++;
                }else{
                    Idx = 0;
                }
                A[Idx].Play();
            }
        }else{
            if(A[Idx].isPlaying){
                // Tracks 0 to 2 share one volume taken from A[2], falling 0.02 per frame. When the
                // current track is silent it stops and A[3] starts, then A[3] rises to full volume
                // at the same rate.
                A[1].volume = A[2].volume = A[0].volume = Mathf.MoveTowards(A[2].volume,0,0.02f);
                if(A[Idx].volume <=0){
                    A[Idx].Stop();
                    A[3].Play();
                }
            }
            if(A[3].isPlaying && A[3].volume < 1){
                A[3].volume = Mathf.MoveTowards(A[3].volume,1,0.02f);
            }
        }
    }
    public void PLAY_BACKGROUND_MUSIC(int _Stage){
        Stage = _Stage;
    }
    public enum E_Sound{
        /// <summary>
        /// These values index Audio: WALK is 0, with index 1 as its second footstep, FIRE is 2, and
        /// the rest count up to PICK at 12. Audio therefore needs at least 13 sources.
        /// </summary>
        WALK, FIRE = 2, RELOAD_OUT, RELOAD_IN, RELOAD, LOW_POWER, UNLOCK, LOCK, SIT, CROUCH, GET_UP, PICK
    };
    public enum E_3D_Sound{
        GLASS, METAL
    };
    public enum E_Drone_Sound{
        FORWARD, BACKWARD, JUMP, LAND, HACKING
    };
    public void PLAY_SOUND(E_Sound s){
        if(s == E_Sound.WALK){
            // Random.Range with ints excludes 2, so either of the two footstep sources plays.
            Audio[Random.Range(0,2)].Play();
        }else{
            Audio[(int)s].Play();
        }
    }
    public void PLAY_BEFORE_SOUND(int n){
        Before_Play[n].Play();
    }
    public void _3D_SOUND_PLAY(E_3D_Sound s, Vector3 Pos){
        // The 3D source is moved to Pos before playing, so the sound comes from that point.
        Audio_3D[(int)s].transform.position = Pos;
        Audio_3D[(int)s].Play();
    }
    public void _DRONE_SOUND_PLAY(E_Drone_Sound s){
        Drone_Audio[(int)s].Play();
    }
    public void STOP_PLAYING_DRONE(E_Drone_Sound s){
        Drone_Audio[(int)s].Stop();
    }
    public bool IS_PLAYING(E_Drone_Sound s){
        return Drone_Audio[(int)s].isPlaying;
    }
    public bool IS_PLAYING(E_3D_Sound s){
        return Audio_3D[(int)s].isPlaying;
    }
    public bool IS_PLAYING(E_Sound s){
        if(s == E_Sound.WALK){
            // Either footstep clip counts.
            return Audio[0].isPlaying || Audio[1].isPlaying;
        }else{
            return Audio[(int)s].isPlaying;
        }
    }
}
