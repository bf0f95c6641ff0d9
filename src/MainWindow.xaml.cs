/*
 * Hosts the game. On start it draws the 9x9 dot grid, 144 edge controls and 64 box controls on one
 * canvas, stores the controls in the shared Board and links each edge to the boxes beside it. An
 * edge click drives the turns: Board applies the user's move, then the computer keeps moving while
 * each of its moves completes a box. When the board is full, a winner or tie message is shown. A
 * one-second timer shows the elapsed time, and radio buttons pick the first mover before the game
 * starts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Dots_And_Boxes.Abstract;
using Dots_And_Boxes.Algorithms;
using Dots_And_Boxes.Concrete;
using Dots_And_Boxes.Helpers;

namespace Dots_And_Boxes
{
    public partial class MainWindow : Window
    {
        private User _user;
        private Computer _computer;
        private Dot _dot;
        private EdgeButton _edgeButton;
        private Board _board;
        /// <summary>
        /// timer_Tick measures the elapsed time from this value.
        /// </summary>
        private DateTime _startTime;
        private System.Windows.Threading.DispatcherTimer _timer;

        public MainWindow()
        {
            InitializeComponent();
            this._user = new User();
            this._computer = new Computer();
            this._dot = new Dot();
            this._edgeButton = new EdgeButton();
            this._board = new Board();
            this._timer = new System.Windows.Threading.DispatcherTimer();

            userRadioButton.IsChecked = true;
        }

        private void gameButton_Click(object sender, RoutedEventArgs e)
        {
            // The caption doubles as game state: the first click sets the game up and later clicks
            // restart the process.
            if (gameButton.Content.ToString() == "Start Game")
            {
                // Order matters, because the Assign methods and any move dereference the edges and
                // boxes these calls store in Board.
                PaintBoard();
                PaintHorizontalEdges();
                PaintVerticalEdges();
                PaintBoxes();
                AssignBoxesToHorizontalEdges(_board.Edges);
                AssignBoxesToVerticalEdges(_board.Edges);
                StartTime();
                DisableOptions();
                gameButton.Content = "Restart Game";

                // When the computer moves first it plays a random edge rather than a searched one,
                // and then the user gets the turn.
                if (_board.Turn == PlayerType.Computer)
                {
                    _board.PerformRandomMove(_user, _computer);
                    _board.Turn = PlayerType.User;
                }
            }
            else
            {
                // Starts a new instance through Windows Forms and shuts this one down, so the next
                // game begins with fresh state.
                System.Windows.Forms.Application.Restart();
                Application.Current.Shutdown();
            }
        }

        #region Paint Methods
        /// <summary>
        /// Dots sit at 10 + 40k px on both axes, k = 0..8. The Dot's position is cumulative, so a
        /// second call would draw below the first grid.
        /// </summary>
        private void PaintBoard()
        {
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    Rectangle dot = _dot.CreateDot();
                    boardCanvas.Children.Add(dot);
                    Canvas.SetTop(dot, _dot.Location.Y);
                    Canvas.SetLeft(dot, _dot.Location.X);
                    _dot.IncreaseX();

                }
                _dot.ResetX();
                _dot.IncreaseY();
            }
        }

        /// <summary>
        /// Edge row i is stored in Edges[2i]. Example: row 0, j = 0 sits at left 20, top 10, and at
        /// 30 px wide it spans from the first dot's right side at 20 to the next dot at 50.
        /// </summary>
        private void PaintHorizontalEdges()
        {
            int index = 0;
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    Edge lastEdge = _edgeButton.CreateEdge(index, j);
                    lastEdge.Click += new RoutedEventHandler(edgeButton_Click);
                    _board.Edges[index][j] = lastEdge;
                    boardCanvas.Children.Add(lastEdge);
                    Canvas.SetTop(lastEdge, _edgeButton.Location.Y);
                    Canvas.SetLeft(lastEdge, _edgeButton.Location.X);
                    _edgeButton.IncreaseX();
                }
                _edgeButton.ResetX();
                _edgeButton.IncreaseY();
                index += 2;
            }
        }

        /// <summary>
        /// Changes the size to 10 by 30 for vertical edges and moves the position back to (20, 10).
        /// </summary>
        private void RotateEdges()
        {
            _edgeButton.Width = 10;
            _edgeButton.Height = 30;
            _edgeButton.ResetX();
            _edgeButton.ResetY();
        }

        /// <summary>
        /// X and Y are swapped when placing: X steps per row and sets the top, Y steps per column
        /// and sets the left. Example: Edges[1][0] lands at top 20, left 10, between the first two
        /// dots of column 0.
        /// </summary>
        private void PaintVerticalEdges()
        {
            RotateEdges();
            int index = 1;
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    Edge lastEdge = _edgeButton.CreateEdge(index, j);
                    lastEdge.Click += new RoutedEventHandler(edgeButton_Click);
                    _board.Edges[index][j] = lastEdge;
                    boardCanvas.Children.Add(lastEdge);
                    Canvas.SetTop(lastEdge, _edgeButton.Location.X);
                    Canvas.SetLeft(lastEdge, _edgeButton.Location.Y);
                    _edgeButton.IncreaseY();
                }
                _edgeButton.ResetY();
                _edgeButton.IncreaseX();
                index += 2;
            }
        }

        /// <summary>
        /// Box (i, j) sits at left 20 + 40j, top 20 + 40i, inside its four dots, and its Location
        /// (row, column) matches its index in Boxes.
        /// </summary>
        private void PaintBoxes()
        {
            int x = 20;
            int y = 20;

            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    Box button = new Box();
                    button.Click += new RoutedEventHandler(boxButton_Click);
                    button.Location = new System.Drawing.Point(i, j);
                    _board.Boxes[i, j] = button;
                    boardCanvas.Children.Add(button);
                    Canvas.SetTop(button, y);
                    Canvas.SetLeft(button, x);

                    _edgeButton.IncreaseY();
                    x += 40;
                }
                x = 20;
                y += 40;
            }
        }
        #endregion

        #region Model Methods
        /// <summary>
        /// Horizontal edge row 2r lies below box row r - 1 and above box row r.
        /// </summary>
        private void AssignBoxesToHorizontalEdges(Edge[][] edges)
        {
            #region first row
            for (int i = 0; i < 1; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    edges[i][j].Boxes.Add(new System.Drawing.Point(i, j));
                }
            }
            #endregion

            #region middle rows
            // position counts the rows already done, so (i - 2) - position is i/2 - 1 and (i - 1)
            // - position is i/2. Example: i = 4 with position 1 gives boxes (1, j) and (2, j).
            int position = 0;
            for (int i = 2; i < 15; i += 2)
            {
                for (int j = 0; j < 8; j++)
                {
                    edges[i][j].Boxes.Add(new System.Drawing.Point((i - 2) - position, j));
                    edges[i][j].Boxes.Add(new System.Drawing.Point((i - 1) - position, j));
                }
                position++;
            }
            #endregion

            #region last row
            for (int i = 16; i < 17; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    // i = 16 gives box row 7, the bottom row.
                    edges[i][j].Boxes.Add(new System.Drawing.Point((i / 2) - 1, j));
                }
            }
            #endregion
        }

        /// <summary>
        /// Every edge in vertical row i borders box row (i - 1)/2, and column j lies to the right
        /// of box j - 1 and to the left of box j.
        /// </summary>
        private void AssignBoxesToVerticalEdges(Edge[][] edges)
        {
            #region first column
            int position = 0;
            for (int i = 1; i < 16; i += 2)
            {
                for (int j = 0; j < 1; j++)
                {
                    // (i - 1) - position equals (i - 1)/2. Example: i = 5 with position 2 gives
                    // box row 2.
                    edges[i][j].Boxes.Add(new System.Drawing.Point((i - 1) - position, j));
                }
                position++;
            }
            #endregion

            #region middle column
            position = 0;
            for (int i = 1; i < 16; i += 2)
            {
                for (int j = 1; j < 8; j++)
                {
                    edges[i][j].Boxes.Add(new System.Drawing.Point((i - 1) - position, (j - 1)));
                    edges[i][j].Boxes.Add(new System.Drawing.Point((i - 1) - position, j));
                }
                position++;
            }
            #endregion

            #region last column
            position = 0;
            for (int i = 1; i < 16; i += 2)
            {
                for (int j = 8; j < 9; j++)
                {
                    // j = 8 is the right border and touches box column 7 only.
                    edges[i][j].Boxes.Add(new System.Drawing.Point((i - 1) - position, (j - 1)));
                }
                position++;
            }
            #endregion
        }
        #endregion

        #region Events
        /// <summary>
        /// Clicks on owned edges are ignored.
        /// </summary>
        private void edgeButton_Click(object sender, RoutedEventArgs e)
        {
            Edge item = (Edge)sender;
            if (item.Player == PlayerType.None)
            {
                // PerformMove acts only on its own player's turn. If the user's move completed a
                // box the turn stays with the user, the computer call does nothing, and the loop
                // stops at once.
                if (!_board.IsLastPlay())
                {
                    _board.PerformMove(_user, item);
                    userLabel.Content = _user.Score;
                    int count = 0;
                    // Repeats while the computer's score changes. Example: 5 becomes 6 after it
                    // closes a box, so it moves again. The loop stops early when one three-sided
                    // box is left.
                    do
                    {
                        if (_board.IsLastPlay()) { break; }
                        count = _computer.Score;
                        _board.PerformMove(_user, _computer);
                        computerLabel.Content = _computer.Score;
                    } while (count != _computer.Score);
                    // The turn goes back to the user, even when the loop stopped on IsLastPlay.
                    _board.Turn = PlayerType.User;
                }
                else
                {
                    // The user takes the last box and the computer makes no reply.
                    _board.PerformMove(_user, item);
                    userLabel.Content = _user.Score;
                }

                #region End Of Game
                if (_board.IsTerminal())
                {
                    // A null winner means equal scores, and the messages use the players' class
                    // names.
                    Player player = _board.GetWinner(_user, _computer);
                    StopTime();
                    if (player != null)
                    {
                        MessageBox.Show(string.Format("The {0} wins.", player.GetType().Name), string.Empty, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show(string.Format("It's a tie between the {0} and the {1}.", _user.GetType().Name, _computer.GetType().Name), string.Empty, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
                #endregion
            }
        }

        private void boxButton_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region Game Status Methods
        private void StartTime()
        {
            _startTime = DateTime.Now;
            _timer.Tick += new EventHandler(timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 1);
            _timer.Start();
        }

        private void StopTime()
        {
            _timer.Stop();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            TimeSpan elapsedTime = DateTime.Now - _startTime;
            // The elapsed parts are placed on today's date only to use the H:mm:ss format.
            // Example: 1 h 2 min 5 s shows as 1:02:05.
            DateTime timer = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, elapsedTime.Hours, elapsedTime.Minutes, elapsedTime.Seconds);
            timeLabel.Content = string.Format("{0:H:mm:ss}", timer);
        }

        private void DisableOptions()
        {
            // Locks the first-mover choice for the rest of the game.
            userRadioButton.IsEnabled = computerRadioButton.IsEnabled = false;
        }
        #endregion

        private void exitMenuItem_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void aboutMenuItem_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow window = new AboutWindow();
            window.Show();
        }

        private void userRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            _board.Turn = PlayerType.User;
        }

        private void computerRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            _board.Turn = PlayerType.Computer;
        }
    }
}
